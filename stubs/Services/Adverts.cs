// Stand-in for the DallaVo.Adverts ad manager over Fyber: after Initialise a request loads an ad of
// its type and displaying a loaded ad completes it; calls before Initialise, displays with no ad
// loaded, and requests while Available is false fail with a reason.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DallaVo.Adverts
{
    public enum AdType { VideoReward, Interstitial }

    public interface AdvertManagerInterface
    {
        void Initialise(string appId, string securityToken);
        void RequestAd(AdType adType, Action onSuccess, Action<string> onFail);
        void DisplayAd(AdType adType, Action onSuccess, Action<string> onFail);
        void RequestAndDisplayAd(AdType adType, Action onSuccess, Action<string> onFail);
    }

    public class FyberManager : AdvertManagerInterface
    {
        // When false, the ad network has no ads to give: requests fail with "no fill".
        public static bool Available = true;
        private bool initialised;
        private readonly HashSet<AdType> loaded = new HashSet<AdType>();

        public void Initialise(string appId, string securityToken) { initialised = true; }

        public void RequestAd(AdType adType, Action onSuccess, Action<string> onFail)
        {
            if (!initialised) { onFail?.Invoke("not initialised"); return; }
            if (!Available) { onFail?.Invoke("no fill"); return; }
            loaded.Add(adType);
            onSuccess?.Invoke();
        }

        public void DisplayAd(AdType adType, Action onSuccess, Action<string> onFail)
        {
            if (!initialised) { onFail?.Invoke("not initialised"); return; }
            if (!loaded.Remove(adType)) { onFail?.Invoke("no ad loaded"); return; }
            Debug.Log("[ad] showing " + adType);
            onSuccess?.Invoke();
        }

        public void RequestAndDisplayAd(AdType adType, Action onSuccess, Action<string> onFail)
        {
            RequestAd(adType, () => DisplayAd(adType, onSuccess, onFail), onFail);
        }
    }
}
