// Stand-in for the ad network: no video plays here, so a reward video request is logged and grants
// nothing.
using UnityEngine;

public class AdHelper
{
    private static AdHelper instance;

    public static AdHelper Instance
    {
        get
        {
            if (instance == null) instance = new AdHelper();
            return instance;
        }
    }

    public void ShowRewardVideo(RewardType rewardType) => Debug.Log("[Ads] ShowRewardVideo " + rewardType + ": no video here, nothing granted");
}
