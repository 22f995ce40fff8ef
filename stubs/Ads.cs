// Stand-in for the rewarded-ad plug-in. No ad network is here: every request answers that no ad
// could be had.
using System;

namespace Prime31
{
    public static class AdMobManager
    {
        public static event Action rewardBasedAdReceivedEvent;
        public static event Action<string> rewardBasedAdFailedEvent;
        public static event Action<string, float> rewardBasedAdRewardedUserEvent;

        internal static void Failed(string error) { rewardBasedAdFailedEvent?.Invoke(error); }
    }

    public static class AdMob
    {
        public static void requestRewardBasedAd(string adUnitId)
        {
            AdMobManager.Failed("No ad network: no ad could be had for " + adUnitId);
        }
    }
}
