// Stand-in for the Google Play Games plug-in: Activate makes the engine stand-in's local Social platform active.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = new Local();
            return new PlayGamesPlatform();
        }
    }
}
