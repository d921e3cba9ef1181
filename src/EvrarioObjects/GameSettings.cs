namespace EvrarioObjects
{
    /// <summary>
    /// The game's settings, as the settings file holds them.
    /// </summary>
    public class GameSettings
    {
        public RatingsSettings ratingsSettings;
        public Links links;
    }

    /// <summary>
    /// The thresholds at which the rate-the-app prompt may show.
    /// </summary>
    public class RatingsSettings
    {
        public int ratingSessionsSinceUpdate;
        public int ratingsessionsSinceNotNow;
        public int ratingTimesHighScoreBeaten;
        public int ratingChallenges;
        public bool tryShowNativeReviewFirst;
    }

    /// <summary>
    /// The store pages of the game for each platform.
    /// </summary>
    public class Links
    {
        public string appstoreAndroidURL;
        public string appstoreIOSURL;
        public string appstoreURL;
    }
}
