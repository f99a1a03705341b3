// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): a local social platform;
// Activate makes Instance the active one. A host fills Instance.AchievementIds with the dashboard's ids.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : LocalSocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }
    }
}
