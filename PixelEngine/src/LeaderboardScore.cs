namespace PixelEngine
{
    /// <summary>
    /// A single row of a leaderboard as shown to the player; Score stays text so it can be
    /// displayed as given.
    /// </summary>
    public class LeaderboardScore
    {
        /// <summary>
        /// The score achieved
        /// </summary>
        public string Score { get; set; }
        /// <summary>
        /// The name of the user currently logged in
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// The rank 0..n-1 of this score in the leaderboard
        /// </summary>
        public int Rank { get; set; }  

        public override string ToString()
        {
            // Rank is zero-based, so rank 0 is printed as 1. Example: Rank 2, User "Ann", Score
            // "900" gives "3 Ann 900".
            return (Rank + 1) + " " + User + " " + Score;
        }
    }
}
