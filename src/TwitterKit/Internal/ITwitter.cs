namespace TwitterKit.Internal
{
    using TwitterKit.Unity;

    /// <summary>
    /// Platform-specific internal interface to the Twitter Kit.
    /// </summary>
    internal interface ITwitter
    {
        /// <summary>
        /// Initialize the platform-specific implementation.
        /// Call this before using Twitter Kit.
        /// This must be run on the main thread and only once.
        /// </summary>
        /// <param name="consumerKey">The unqique consumer key assigned to your application by Twitter.</param>
        /// <param name="consumerSecret">The unique consumer secret assigned to your application by Twitter.</param>
        void Init(string consumerKey, string consumerSecret);

        /// <summary>
        /// Start user login process. Do initialization before calling this.
        /// </summary>
        void LogIn();

        /// <summary>
        /// Log out user.
        /// </summary>
        void LogOut();

        /// <summary>
        /// Get user session.
        /// </summary>
        /// <returns>A <see cref="TwitterSession"/> representing the current session.</returns>
        TwitterSession Session();

        /// <summary>
        /// Request email address from the user.
        /// </summary>
        /// <param name="session">The current Twitter session.</param>
        void RequestEmail(TwitterSession session);

        /// <summary>
        /// Present the compose window for user to tweet.
        /// </summary>
        /// <param name="session">The current Twitter session.</param>
        /// <param name="imageUri">Local URI of image to attach, empty string for no attachment.</param>
        /// <param name="text">Text of the tweet message to be presented for editing.</param>
        /// <param name="hashtags">Hashtags to present for editing.</param>
        void Compose(TwitterSession session, string imageUri, string text, string[] hashtags);
    }
}
