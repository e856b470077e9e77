// Stand-in for the Google Play Games plugin: no account is ever signed in here, so there is no id token and no picture.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestIdToken()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void SignOut()
        {
        }

        public string GetIdToken()
        {
            return null;
        }

        public string GetUserImageUrl()
        {
            return null;
        }
    }
}
