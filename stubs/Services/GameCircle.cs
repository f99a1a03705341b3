// Stand-in for Amazon GameCircle's social platform (GameCircleSocial): a local social platform.
// A host fills Instance.AchievementIds with the dashboard's ids.
using UnityEngine.SocialPlatforms;

public class GameCircleSocial : LocalSocialPlatform
{
    public static GameCircleSocial Instance { get; } = new GameCircleSocial();
}
