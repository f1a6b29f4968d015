/*
 * Declares the callback for highscore changes, passing the sender and the highest score.
 */
namespace Highscores {
    public delegate void HighscoresChanged(HighscoreComponent sender, Highscore highestScore);
}
