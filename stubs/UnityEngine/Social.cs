// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): LocalSocialPlatform
// signs in a local player at once, describes the achievements listed in AchievementIds, and keeps the
// progress reported for them. Every callback runs at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only part of Unity's ILocalUser, which also offers friends, underage, LoadFriends and an
    /// Authenticate whose callback receives an error message.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string userName { get; }
        string id { get; }
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; }
    }

    /// <summary>
    /// Only part of Unity's ISocialPlatform, which also reports and loads scores and shows the
    /// achievements and leaderboard screens.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    public class LocalSocialPlatform : ISocialPlatform
    {
        // The achievement ids the platform's dashboard knows, filled by a host.
        public List<string> AchievementIds = new List<string>();
        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, Achievement> held = new Dictionary<string, Achievement>();

        public ILocalUser localUser { get { return user; } }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            var list = user.authenticated ? AchievementIds.Select(id => (IAchievementDescription)new Description(id)) : Enumerable.Empty<IAchievementDescription>();
            callback?.Invoke(list.ToArray());
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(user.authenticated ? held.Values.ToArray<IAchievement>() : new IAchievement[0]);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated && AchievementIds.Contains(achievementID);
            if (ok)
            {
                if (!held.TryGetValue(achievementID, out Achievement a)) held[achievementID] = a = new Achievement(achievementID);
                a.percentCompleted = progress;
            }
            callback?.Invoke(ok);
        }

        private class LocalUser : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        private class Description : IAchievementDescription
        {
            public string id { get; private set; }
            public Description(string id) { this.id = id; }
        }

        private class Achievement : IAchievement
        {
            public string id { get; private set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
            public Achievement(string id) { this.id = id; }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalSocialPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
    }
}
