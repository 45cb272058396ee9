/*
 * Holds string constants for Google Play Games achievement and leaderboard identifiers, gathered
 * in one static class so other code can refer to them by compile-time name instead of repeating
 * the literal strings.
 */
using UnityEngine;

public static class GPGSIds {
	public const string achievement_ninja_starter = "ACHIEVEMENT_NINJA_STARTER_ID";
	public const string achievement_kill_15th_boss = "ACHIEVEMENT_KILL_15TH_BOSS_ID";
	public const string achievement_kill_2nd_boss = "ACHIEVEMENT_KILL_2ND_BOSS_ID";
	public const string achievement_fire_to_win = "ACHIEVEMENT_FIRE_TO_WIN_ID";
	public const string achievement_spirit_increase = "ACHIEVEMENT_SPIRIT_INCREASE_ID";
	public const string achievement_kill_5th_boss = "ACHIEVEMENT_KILL_5TH_BOSS_ID";
	public const string achievement_be_a_hero = "ACHIEVEMENT_BE_A_HERO_ID";
	public const string achievement_super_hero = "ACHIEVEMENT_SUPER_HERO_ID";
	public const string achievement_kill_10th_boss = "ACHIEVEMENT_KILL_10TH_BOSS_ID";
	/// <summary>
	/// The only leaderboard entry; every other constant here is an achievement.
	/// </summary>
	public const string leaderboard_assassin_survival = "LEADERBOARD_ASSASSIN_SURVIVAL_ID";
}
