/*
 * Runs four progressive mission tracks (jumps, bosses, runs without a kill, kills). Each track is
 * defined by parallel static tables of targets, coin rewards and shuriken rewards that share one
 * index per step. The current step of each track and the count of claimed missions live in
 * PlayerPrefs, so progress survives restarts. The get methods build a MissionData for the current
 * step, taking isReady from the matching check method and the progress text from a
 * StatisticManager counter. Claiming advances a track; once its index passes the table end, get
 * returns null and check returns false.
 */
using UnityEngine;

/// <summary>
/// Snapshot of one mission step: missionNumber holds the target count and missionIndex the step
/// within its track.
/// </summary>
public class MissionData
{
    public int missionIndex;
    public int missionNumber;
    /// <summary>
    /// Default text only; each get method overwrites it with "current/target".
    /// </summary>
    public string progressString = "1/2";
    public int coinReward;
    public int shurikenReward;
    /// <summary>
    /// Copied from the check method when the snapshot is built; a later change to the counter shows
    /// only in a newly built snapshot.
    /// </summary>
    public bool isReady;
    public MissionData(int _missionNum, int coin, int shuriken, int mIndex = 0)
    {
        missionNumber = _missionNum;
        coinReward = coin;
        shurikenReward = shuriken;
        missionIndex = mIndex;
    }
}

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Jump targets per step; the reward tables at the same index give that step's coins and
    /// shurikens, so all three arrays must keep the same length, as must each track's trio below.
    /// </summary>
    public static int[] jumpMissions        = new int[] { 100,  200,  500,  800,  1200, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };
    public static int[] jumpRewardCoins     = new int[] { 100,  150,  200,  250,    250,  300,  300,  400,  400,  500,  500,  600,  600,  700,  800, 1000 };
    public static int[] jumpRewardShurikens = new int[] { 100,  100,  150,  150,    200,  200,  250,  250,  300,  300,  400,  400,  500,  500,  700,  700 };
    public static int[] bossMissions        = new int[] {   1,    3,    5 ,   7,    9,   11,   15,   18,   22,   26,   30,   35,   40,   45,   50,   55 };
    public static int[] bossRewardCoins     = new int[] { 200,  300,  400,  400,   500,  500,  600,  600,  700,  700,  800,  800,  900,  900, 1000, 1000 };
    public static int[] bossRewardShurikens = new int[] { 100,  120,  150,  200,   250,  280,  300,  350,  350,  400,  400,  450,  450,  500,  500,  600 };
    /// <summary>
    /// This track has ten steps, against sixteen in each of the others.
    /// </summary>
    public static int[] runWithoutKillMissions        = new int[] { 100,   200,  400,  600,  1000,  1500,  1800,  2000,  2500,  3000 };
    public static int[] runWithoutKillRewardCoins     = new int[] { 100,   200,  300,  400,   500,   600,   700,   800,   900,  1000 };
    public static int[] runWithoutKillRewardShurikens = new int[] {  50,   100,  150,  200,   250,   300,   400,   400,   500,   500 };

    public static int[] killMissions = new int[] { 50, 100, 150, 200, 300, 400, 500, 600, 700, 800,  1000,  1200,  1400,  1600,  1800,  2000 };
    public static int[] killRewardCoins = new int[] { 200, 300, 350, 400, 400, 500, 600, 600, 800, 1000, 1000, 1000, 1000, 1000, 1000, 1000 };
    public static int[] killRewardShurikens = new int[] { 50, 100, 100, 150, 200, 300, 400, 400, 500, 500, 500, 500, 500, 500, 500, 500 };

    /// <summary>
    /// Total step count over all tracks, 16 + 16 + 10 + 16 = 58, computed at class load from the
    /// tables declared above it.
    /// </summary>
    public static int maxNumMission = jumpMissions.Length + bossMissions.Length + runWithoutKillMissions.Length + killMissions.Length;

    /// <summary>
    /// Number of claimed missions across all tracks; every claim method adds one.
    /// </summary>
    public static int numOfMission
    {
        get
        {
            return PlayerPrefs.GetInt("num_of_mission", 0);
        }
        set
        {
            PlayerPrefs.SetInt("num_of_mission", value);
        }
    }

    /// <summary>
    /// Current jump step, read from or written to PlayerPrefs on every access; 0 when nothing is
    /// stored yet.
    /// </summary>
    public static int jumpMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt("mission_jump_index", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mission_jump_index", value);
        }
    }

    /// <summary>
    /// Example: at index 2 with 350 jumps, the target is 500, the rewards are 200 coins and 150
    /// shurikens, progress reads "350/500" and isReady is false. Returns null after all 16 jump
    /// steps are claimed.
    /// </summary>
    public static MissionData getJumpMission()
    {
        if (jumpMissionIndex < jumpMissions.Length)
        {
            MissionData md = new MissionData(
				jumpMissions[jumpMissionIndex], jumpRewardCoins[jumpMissionIndex], jumpRewardShurikens[jumpMissionIndex], jumpMissionIndex);
            md.isReady = checkJumpMission();
            md.progressString = StatisticManager.numOfJump.ToString() + "/" + jumpMissions[jumpMissionIndex].ToString();
            return md;
        }
        return null;
    }

    /// <summary>
    /// The index guard keeps a finished track from reading past the table end and reports it as not
    /// ready.
    /// </summary>
    public static bool checkJumpMission()
    {
        if (jumpMissionIndex > jumpMissions.Length - 1)
            return false;
        if (StatisticManager.numOfJump >= jumpMissions[jumpMissionIndex])
            return true;
        return false;
    }

    /// <summary>
    /// Advances to the next jump target and counts one claimed mission; readiness is tested in
    /// checkJumpMission, not here.
    /// </summary>
    public static void claimJumpMission()
    {
        jumpMissionIndex++;
        numOfMission++;
    }

    public static int bossMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt("mission_boss_index", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mission_boss_index", value);
        }
    }

    /// <summary>
    /// Same construction as getJumpMission, with progress taken from StatisticManager.numOfBoss;
    /// e.g. index 0 needs 1 boss and pays 200 coins and 100 shurikens.
    /// </summary>
    public static MissionData getBossMission()
    {
        if (bossMissionIndex < bossMissions.Length)
        {
            MissionData md = new MissionData(
				bossMissions[bossMissionIndex], bossRewardCoins[bossMissionIndex], bossRewardShurikens[bossMissionIndex], bossMissionIndex);
            if (md != null)
            {
                md.isReady = checkBossMission();
                md.progressString = StatisticManager.numOfBoss.ToString() + "/" + bossMissions[bossMissionIndex].ToString();
            }
            return md;
        }
        return null;
    }

    public static bool checkBossMission()
    {
        if (bossMissionIndex > bossMissions.Length - 1)
            return false;
        if (StatisticManager.numOfBoss >= bossMissions[bossMissionIndex])
            return true;
        return false;
    }

    public static void claimBossMission()
    {
        bossMissionIndex++;
        numOfMission++;
    }

    public static int killMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt("mission_kill_index", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mission_kill_index", value);
        }
    }

    /// <summary>
    /// Example: at index 0 with 30 kills, progress reads "30/50" and isReady is false.
    /// </summary>
    public static MissionData getKillMission()
    {
        if (killMissionIndex < killMissions.Length)
        {
            MissionData md = new MissionData(
			    killMissions[killMissionIndex], killRewardCoins[killMissionIndex], killRewardShurikens[killMissionIndex], killMissionIndex);
            md.isReady = checkKillMission();
            md.progressString = StatisticManager.numOfKill.ToString() + "/" + killMissions[killMissionIndex].ToString();
            return md;
        }
        return null;
    }

    public static bool checkKillMission()
    {
		if (killMissionIndex > killMissions.Length - 1)
			return false;
		if (StatisticManager.numOfKill >= killMissions[killMissionIndex])
			return true;
		return false;
    }

    public static void claimKillMission()
    {
        killMissionIndex++;
        numOfMission++;
    }	

    public static int runNoKillMissionIndex
    {
        get
        {
            return PlayerPrefs.GetInt("mission_runnokill_index", 0);
        }
        set
        {
            PlayerPrefs.SetInt("mission_runnokill_index", value);
        }
    }

    /// <summary>
    /// Progress comes from StatisticManager.runWithoutKill; this returns null once the index
    /// reaches 10.
    /// </summary>
    public static MissionData getRunNoKillMission()
    {
        if (runNoKillMissionIndex < runWithoutKillMissions.Length)
        {
            MissionData md = new MissionData(
                runWithoutKillMissions[runNoKillMissionIndex],
                runWithoutKillRewardCoins[runNoKillMissionIndex],
				runWithoutKillRewardShurikens[runNoKillMissionIndex],
                runNoKillMissionIndex);
            md.isReady = checkRunNoKillMission();
            md.progressString = StatisticManager.runWithoutKill.ToString() + "/" + runWithoutKillMissions[runNoKillMissionIndex].ToString();
            return md;
        }
        return null;
    }

    public static bool checkRunNoKillMission()
    {
        if (runNoKillMissionIndex > runWithoutKillMissions.Length - 1)
            return false;
        if (StatisticManager.runWithoutKill >= runWithoutKillMissions[runNoKillMissionIndex])
            return true;
        return false;
    }

    public static void claimRunNoKillMission()
    {
        runNoKillMissionIndex++;
        numOfMission++;
    }

    /// <summary>
    /// Counts the tracks whose current step can be claimed, from 0 to 4; a finished track adds
    /// nothing because its check returns false.
    /// </summary>
    public static int getNumberOfAvailableMission()
    {
        int res = 0;
        res += checkRunNoKillMission() ? 1 : 0;
        res += checkKillMission() ? 1 : 0;
        res += checkBossMission() ? 1 : 0;
        res += checkJumpMission() ? 1 : 0;
        return res;
    }
}
