/*
 * Each lifetime counter is a static int property that reads or writes its own PlayerPrefs key on
 * every access, with nothing held in memory, so totals carry over between runs. A key that was
 * never written reads as 0. An increment such as numOfJump++ is a get followed by a set of the
 * same key.
 */
using UnityEngine;

/// <summary>
/// Running totals of the player's actions, kept in PlayerPrefs so they add up across runs. The mission
/// tracks in MissionManager compare against them.
/// </summary>
public static class StatisticManager
{
    public static int numOfJump
    {
        get { return PlayerPrefs.GetInt("stat_num_of_jump", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_jump", value); }
    }

    /// <summary>
    /// Counts the mid-air second jump: in the player tests, a press on the ground raises numOfJump
    /// and a further press in the air raises this one.
    /// </summary>
    public static int numOfJumpApex
    {
        get { return PlayerPrefs.GetInt("stat_num_of_jump_apex", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_jump_apex", value); }
    }

    public static int numOfKill
    {
        get { return PlayerPrefs.GetInt("stat_num_of_kill", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_kill", value); }
    }

    public static int numOfBoss
    {
        get { return PlayerPrefs.GetInt("stat_num_of_boss", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_boss", value); }
    }

    /// <summary>
    /// The longest distance run without a kill, as ScoreManager measures it.
    /// </summary>
    public static int runWithoutKill
    {
        get { return PlayerPrefs.GetInt("stat_run_without_kill", 0); }
        set { PlayerPrefs.SetInt("stat_run_without_kill", value); }
    }

    public static int numOfSword
    {
        get { return PlayerPrefs.GetInt("stat_num_of_sword", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_sword", value); }
    }

    /// <summary>
    /// Counts shurikens actually thrown; a press with none left adds nothing.
    /// </summary>
    public static int numOfShurikenFire
    {
        get { return PlayerPrefs.GetInt("stat_num_of_shuriken_fire", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_shuriken_fire", value); }
    }

    public static int numOfSkill1
    {
        get { return PlayerPrefs.GetInt("stat_num_of_skill1", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_skill1", value); }
    }

    public static int numOfSkill2
    {
        get { return PlayerPrefs.GetInt("stat_num_of_skill2", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_skill2", value); }
    }

    public static int numOfSkill3
    {
        get { return PlayerPrefs.GetInt("stat_num_of_skill3", 0); }
        set { PlayerPrefs.SetInt("stat_num_of_skill3", value); }
    }
}
