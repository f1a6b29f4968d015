/*
 * Loads the sound content, routes game events to sound cues, and applies per-category volume and
 * pause state through XACT. Load must run before anything else, because the volume setters, Play,
 * Stop and the category calls all use the engine, bank and category fields it fills. Update must
 * then be called regularly so the engine can advance its cues. Most events fire one-shot cues. The
 * music, the cube move loop and the game-complete sound keep a cue handle, so later calls can stop
 * or replace them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

public static class Audio
{
    static AudioEngine audioEngine;
    static SoundBank soundBank;
    static WaveBank waveBank;

    /// <summary>
    /// Fetched by name in Load; each category carries one of the three volume settings below.
    /// </summary>
    static AudioCategory musicCategory;
    static AudioCategory sfxCategory;
    static AudioCategory menuCategory;

    // Music cues
    static Cue cueMusic;

    // Sfx cues
    static Cue cueGameComplete;
    static Cue cueCubeMoveLoop;

    // Specified in steps
    static int musicVolume;
    /// <summary>
    /// The value is clamped to 0..10 and turned into a gain of step / 10, so 7 gives 0.7 and 15 is
    /// stored as 10.
    /// </summary>
    public static int MusicVolume
    {
        get { return musicVolume; }

        set
        {
            musicVolume = value;

            if (musicVolume < 0)
            {
                musicVolume = 0;
            }

            if (musicVolume > 10)
            {
                musicVolume = 10;
            }

            musicCategory.SetVolume(musicVolume / 10.0f);
        }
    }

    // Specified in steps
    static int sfxVolume;
    /// <summary>
    /// Clamped like MusicVolume. Setting it also restores the full sfx gain after DimSfxVolume,
    /// since it reapplies sfxVolume / 10.
    /// </summary>
    public static int SfxVolume
    {
        get { return sfxVolume; }

        set
        {
            sfxVolume = value;

            if (sfxVolume < 0)
            {
                sfxVolume = 0;
            }

            if (sfxVolume > 10)
            {
                sfxVolume = 10;
            }

            sfxCategory.SetVolume(sfxVolume / 10.0f);
        }
    }

    // Specified in steps
    static int menuVolume;
    /// <summary>
    /// The menu category is left playing by Pause and Resume, which touch only music and sfx.
    /// </summary>
    public static int MenuVolume
    {
        get { return menuVolume; }

        set
        {
            menuVolume = value;

            if (menuVolume < 0)
            {
                menuVolume = 0;
            }

            if (menuVolume > 10)
            {
                menuVolume = 10;
            }

            menuCategory.SetVolume(menuVolume / 10.0f);
        }
    }

    /// <summary>
    /// GameOver and NextLevel have no case in Play, so they fall to the default branch and play
    /// nothing.
    /// </summary>
    public enum Event
    {
        FrontendTheme,
        MainTheme,
        MenuMove,
        MenuSelect,
        MenuBack,
        CubeGood,
        CubeBad,
        CubeMove,
        CubeMoveLoop,
        Combo,
        GlassStretch,
        GameComplete,
        GameOver,
        NextLevel
    }

    /// <summary>
    /// The engine is created first because both banks are built from it. The volume setters run
    /// last, since they call SetVolume on the categories fetched just above.
    /// </summary>
    public static void Load()
    {
        audioEngine = new AudioEngine("Content\\Audio\\Mania.xgs");
        soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");
        waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");

        musicCategory = audioEngine.GetCategory("Music");
        sfxCategory = audioEngine.GetCategory("Sfx");
        menuCategory = audioEngine.GetCategory("Menu");

        MusicVolume = 10;
        SfxVolume = 10;
        MenuVolume = 10;
    }

    public static void Update() { audioEngine.Update(); }

    public static void Play(Event audioEvent)
    {
        switch (audioEvent)
        {
            case Event.FrontendTheme:
                // Only one music cue is kept. A playing theme is stopped, and a held cue is released
                // and replaced, playing or not, since a cue can be played only once.
                if (cueMusic == null)
                {
                    cueMusic = soundBank.GetCue("daydreaming");
                }
                else
                {
                    if (cueMusic.IsPlaying)
                    {
                        cueMusic.Stop(AudioStopOptions.AsAuthored);
                    }
                    cueMusic.Dispose();
                    cueMusic = soundBank.GetCue("daydreaming");
                }

                cueMusic.Play();

                break;
            // Same replace logic as FrontendTheme, so starting either theme stops whichever theme
            // cue is held.
            case Event.MainTheme:
                if (cueMusic == null)
                {
                    cueMusic = soundBank.GetCue("diving-turtle");
                }
                else
                {
                    if (cueMusic.IsPlaying)
                    {
                        cueMusic.Stop(AudioStopOptions.AsAuthored);
                    }
                    cueMusic.Dispose();
                    cueMusic = soundBank.GetCue("diving-turtle");
                }

                cueMusic.Play();

                break;
            // PlayCue keeps no handle, so these sounds can overlap and cannot be stopped by Stop.
            case Event.MenuMove:
                soundBank.PlayCue("sound90");
                break;
            case Event.MenuSelect:
                soundBank.PlayCue("sound82");
                break;
            case Event.MenuBack:
                soundBank.PlayCue("sound84");
                break;
            case Event.CubeGood:
                soundBank.PlayCue("sound118");
                break;
            case Event.CubeBad:
                soundBank.PlayCue("glass_breaking_1");
                break;
            case Event.CubeMove:
                soundBank.PlayCue("Whoosh");
                break;
            // The cue is created only while none is held, so Cube can call this every frame
            // without restarting the loop. Only Stop clears the handle.
            case Event.CubeMoveLoop:
                if (cueCubeMoveLoop == null)
                {
                    cueCubeMoveLoop = soundBank.GetCue("WhooshLoop");
                    cueCubeMoveLoop.Play();
                }
                break;
            case Event.Combo:
                soundBank.PlayCue("sound111");
                break;
            case Event.GlassStretch:
                soundBank.PlayCue("bottle_pop_3");
                break;

            // Plays once per held cue; it sounds again only after Stop has disposed and cleared
            // it.
            case Event.GameComplete:
                if (cueGameComplete == null)
                {
                    cueGameComplete = soundBank.GetCue("c-c-1");
                    cueGameComplete.Play();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the two held sfx cues respond. Disposing and nulling the handle lets the next Play
    /// build a fresh cue, because a used cue cannot be replayed.
    /// </summary>
    public static void Stop(Event audioEvent)
    {
        switch (audioEvent)
        {
            case Event.CubeMoveLoop:
                if (cueCubeMoveLoop != null)
                {
                    cueCubeMoveLoop.Stop(AudioStopOptions.AsAuthored);
                    cueCubeMoveLoop.Dispose();
                    cueCubeMoveLoop = null;
                }
                break;
            case Event.GameComplete:
                if (cueGameComplete != null)
                {
                    cueGameComplete.Stop(AudioStopOptions.AsAuthored);
                    cueGameComplete.Dispose();
                    cueGameComplete = null;
                }
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Divides by 100 rather than 10, so step 10 gives a gain of 0.1. sfxVolume itself is
    /// unchanged.
    /// </summary>
    public static void DimSfxVolume()
    {
        sfxCategory.SetVolume(sfxVolume / 100.0f);
    }

    public static void Pause()
    {
        musicCategory.Pause();
        sfxCategory.Pause();
    }

    public static void Resume()
    {
        musicCategory.Resume();
        sfxCategory.Resume();
    }
}
