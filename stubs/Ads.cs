// Stand-in for the ad service (MyAdvertisement, MobileRewardVideoAd). No ad is shown: the full-screen
// ad is logged, and the rewarded video counts as watched at once and hands on the reward, as the
// game's ad callback would.
using UnityEngine;

public static class MyAdvertisement
{
    public static void ShowFullNormal() => Debug.Log("Ad: full-screen ad shown");
}

public class MobileRewardVideoAd : MonoBehaviour
{
    public static MobileRewardVideoAd instance;
    public RewardControll rewardControll;

    void Awake()
    {
        instance = this;
    }

    public void ButtonGift()
    {
        Debug.Log("Ad: rewarded video watched");
        rewardControll.showDialogNhanthuong();
    }
}
