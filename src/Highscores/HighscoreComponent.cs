using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Highscores {
    /// <summary>
    /// Keeps the high score table, best first, in a storage container; it is read once a storage
    /// device is there and written back on every change.
    /// </summary>
    public class HighscoreComponent : GameComponent {
        private const string FileName = "highscores.xml";

        private static HighscoreComponent global;

        private StorageDevice storageDevice;
        private string containerName;
        private List<Highscore> highscores = new List<Highscore>();

        /// <summary>
        /// Raised with the best entry, or null once cleared, when the table changes.
        /// </summary>
        public event HighscoresChanged HighscoresChanged;

        /// <summary>
        /// The component the game uses.
        /// </summary>
        public static HighscoreComponent Global {
            get { return global; }
        }

        /// <param name="storageDevice">Device holding the table; when null, the one the player chooses (Main.StorageDevice) is taken once there</param>
        /// <param name="containerName">Storage container that holds the table</param>
        public HighscoreComponent(Game game, StorageDevice storageDevice, string containerName)
            : base(game) {
            this.storageDevice = storageDevice;
            this.containerName = containerName;
            global = this;
        }

        public override void Initialize() {
            Load();
        }

        public override void Update(GameTime gameTime) {
            if (storageDevice == null && Main.StorageDevice != null) {
                storageDevice = Main.StorageDevice;
                Load();
            }
        }

        /// <summary>
        /// Records a score for the gamer signed in on the given player.
        /// </summary>
        public void SetNewScore(PlayerIndex player, long score, string message) {
            Highscore highscore = new Highscore();
            highscore.Gamer = GamertagOf(player);
            highscore.Score = score;
            highscore.Message = message;

            // Inserted after every entry at least as good, so the table stays best first.
            int index = 0;
            while (index < highscores.Count && highscores[index].Score >= score) {
                index++;
            }
            highscores.Insert(index, highscore);
            Changed();
        }

        /// <summary>
        /// Fills the buffer with every entry, best first, and returns how many it filled.
        /// </summary>
        public int GetHighscores(Highscore[] buffer) {
            return Fill(buffer, null);
        }

        /// <summary>
        /// Fills the buffer with the entries of the gamer signed in on the given player, best first.
        /// </summary>
        public int GetHighscores(Highscore[] buffer, PlayerIndex player) {
            return Fill(buffer, GamertagOf(player));
        }

        public void ClearHighscores() {
            highscores.Clear();
            Changed();
        }

        private int Fill(Highscore[] buffer, string gamer) {
            int count = 0;
            foreach (Highscore highscore in highscores) {
                if (count == buffer.Length) {
                    break;
                }
                if (gamer == null || highscore.Gamer == gamer) {
                    buffer[count++] = highscore;
                }
            }
            return count;
        }

        private static string GamertagOf(PlayerIndex player) {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers) {
                if (gamer.PlayerIndex == player) {
                    return gamer.Gamertag;
                }
            }
            return string.Empty;
        }

        private void Changed() {
            Save();
            if (HighscoresChanged != null) {
                HighscoresChanged(this, highscores.Count > 0 ? highscores[0] : null);
            }
        }

        private void Load() {
            if (storageDevice != null && storageDevice.IsConnected) {
                using (StorageContainer container = storageDevice.OpenContainer(containerName)) {
                    string filename = Path.Combine(container.Path, FileName);
                    if (File.Exists(filename)) {
                        using (FileStream fs = File.Open(filename, FileMode.Open)) {
                            XmlSerializer serial = new XmlSerializer(typeof(List<Highscore>));
                            highscores = (List<Highscore>)serial.Deserialize(fs);
                        }
                    }
                }
            }
        }

        private void Save() {
            if (storageDevice != null && storageDevice.IsConnected) {
                using (StorageContainer container = storageDevice.OpenContainer(containerName)) {
                    using (FileStream fs = File.Create(Path.Combine(container.Path, FileName))) {
                        XmlSerializer serial = new XmlSerializer(typeof(List<Highscore>));
                        serial.Serialize(fs, highscores);
                    }
                }
            }
        }
    }
}
