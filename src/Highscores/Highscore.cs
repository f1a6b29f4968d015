namespace Highscores {
    /// <summary>
    /// One entry of the high score table: who scored, how much, and in which mode (the message).
    /// </summary>
    public class Highscore {
        private string gamer;
        private long score;
        private string message;

        /// <summary>
        /// Gamertag of the gamer who set the score.
        /// </summary>
        public string Gamer {
            get { return gamer; }
            set { gamer = value; }
        }

        /// <summary>
        /// The score; Endurance entries hold the ticks of the time played.
        /// </summary>
        public long Score {
            get { return score; }
            set { score = value; }
        }

        /// <summary>
        /// The mode the score was set in, "Arcade" or "Endurance".
        /// </summary>
        public string Message {
            get { return message; }
            set { message = value; }
        }
    }
}
