/*
 * Maps a reward reason to a game event. watchVideoWithPurpose records an integer reason in a
 * static field that every instance shares. rewardUser later switches on that value to raise one of
 * eight static events. Calling the two in order links a requested video to its reward.
 */
using UnityEngine;

public class RewardedVideoHelper : MonoBehaviour {

    public delegate void RewardCoinsEvent();
    public delegate void RewardExtraTime();
    public delegate void RewardHealth();
    public delegate void ExtraGernades();
    public delegate void ClearLevel();
    public delegate void ReplayCurrentLevel();
    public delegate void RespawnPlayer();
    public delegate void DoublePlayerHealth();
    public static event RewardCoinsEvent onRewardCoinsEvent;
    public static event RewardExtraTime onRewardExtraTime;
    public static event RewardHealth onRewardHealth;
    public static event ExtraGernades onExtraGernades;
    public static event ClearLevel onClearLevel;
    public static event ReplayCurrentLevel onReplayCurrentLevel;
    public static event RespawnPlayer onRespawnPlayer;
    public static event DoublePlayerHealth onDoublePlayerHealth;
    private static int rewardedVideoAd;
    /// <summary>
    /// Values start at 1 to match the integers passed to watchVideoWithPurpose. For example, 3
    /// selects rewardHealth and raises onRewardHealth.
    /// </summary>
    public enum RewardedVideoForReason
    {
        rewardCoins=1,
        rewardExtraTime=2,
        rewardHealth=3,
        ExtraGernades=4,
        ClearLevel=5,
        ReplayCurrentLevel=6,
        RespawnPlayer=7,
        DoublePlayerHealth=8
    }
    /// <summary>
    /// Defaults to coins, so calling rewardUser without a prior watchVideoWithPurpose grants coins.
    /// The value is not cleared after a reward, so a second rewardUser call repeats the last
    /// reason.
    /// </summary>
    public static int reason = (int)RewardedVideoForReason.rewardCoins;
	
	void OnEnable() {

    }
	void OnDisable() {

    }

    public  void watchVideoWithPurpose(int ReasonForWatchVideoByIndex)
    {
        // Any int is accepted here. The range is checked only in rewardUser.
        reason = ReasonForWatchVideoByIndex;
        Debug.Log("rewarded video ad count "+rewardedVideoAd);
    }

    public  void rewardUser()
    {
        // Each case raises its event only when a handler is subscribed. With no listeners the
        // reward is logged and nothing else happens.
        switch (reason)
        {
            case (int)RewardedVideoForReason.rewardCoins:
                Debug.Log("Reward coins to user ");
                if(onRewardCoinsEvent!=null)
                {
                    onRewardCoinsEvent();
                }
                break;
            case (int)RewardedVideoForReason.rewardExtraTime:
                Debug.Log("Reward extra time  to user ");
                if(onRewardExtraTime!=null)
                {
                    onRewardExtraTime();
                }
                break;
            case (int)RewardedVideoForReason.rewardHealth:
                Debug.Log("Reward extra health to user ");
                if(onRewardHealth!=null)
                {
                    onRewardHealth();

                }
                break;
            case (int)RewardedVideoForReason.ExtraGernades:
                Debug.Log("Reward extra gernades to user ");
                if(onExtraGernades!=null)
                {
                    onExtraGernades();
                }
                break;
            case (int)RewardedVideoForReason.ClearLevel:
                Debug.Log("skip current level and unlock next level ");
           
                if(onClearLevel!=null)
                {
                    onClearLevel();
                }
                break;
            case (int)RewardedVideoForReason.ReplayCurrentLevel:
                Debug.Log("replay this level ");
                if(onReplayCurrentLevel!=null)
                {
                    onReplayCurrentLevel();
                }
                break;
            case (int)RewardedVideoForReason.RespawnPlayer:
                Debug.Log("respawn player to last check point ");

                if (onRespawnPlayer != null)
                {
                    onRespawnPlayer();
                }
                break;
            case (int)RewardedVideoForReason.DoublePlayerHealth:
                Debug.Log("doubled the player health ");

                if (onDoublePlayerHealth != null)
                {
                    onDoublePlayerHealth();
                }
                break;
            default:
                // Reached for 0, negatives or anything above 8, and no event is raised.
                Debug.Log("Please select the number within range ");
                break;
        }
    }
}
