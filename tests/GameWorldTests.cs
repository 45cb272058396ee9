// The Game scene around the player: enemies, bosses, platforms, campaign stages, game over and effects.
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the Game scene with Do script steps. It then reads the result from the manager
/// singletons, the Animator trigger lists and the AudioSource clip log that the stubs keep.
/// </summary>
public class GameWorldTests : SceneTest
{
    static Player P { get { return Player.instance; } }

    /// <summary>
    /// The default y of -2.3 is the row on which the tests also put the player and the shots.
    /// </summary>
    static T Spawn<T>(GameObject prefab, float x, float y = -2.3f) where T : Component
    {
        return Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity).GetComponent<T>();
    }

    /// <summary>
    /// The tests place shots to the player's right and expect them to reach it, which is why
    /// initialize gets Vector2.left first.
    /// </summary>
    static EnemyBullet Shot(EnemyBullet prefab, float x)
    {
        var shot = Object.Instantiate(prefab, new Vector3(x, -2.3f), Quaternion.identity);
        shot.initialize(Vector2.left, Vector2.zero);
        return shot;
    }

    static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }

    /// <summary>
    /// Only enemies parented directly to the platform's transform are counted.
    /// </summary>
    static int EnemiesOn(GameObject platform) { return Object.FindObjectsOfType<Enemy>().Count(e => e.transform.parent == platform.transform); }

    /// <summary>
    /// The tests read slot 0 as the platform being run on and slot 1 as the newest one.
    /// </summary>
    static GameObject[] Platforms { get { return PlatformManager.instance.savedBgs; } }

    /// <summary>
    /// Waits after the move so that the contact is handled before the caller reads Platforms again.
    /// </summary>
    static void TouchMarker(int slot)
    {
        P.transform.position = Platforms[slot].GetComponent<PlatformBackground>().needMoreBgObject.transform.position;
        Do("wait 2");
    }

    /// <summary>
    /// Health is set after one frame but before the wait, so it counts as the boss's starting
    /// health: a later test lowers it to 10 and still expects 30 coins from this boss.
    /// </summary>
    static Boss FirstBoss(int health)
    {
        Do("load Game");
        Engine.Frame();
        Boss boss = Find<Boss>();
        boss.health = health;
        Do("wait 2");
        return boss;
    }

    [Fact]
    public void AnArcherFiresOnceThePlayerIsWithinItsDistanceAndStopsAfterThePlayerPasses()
    {
        Do("load Game");
        var archer = Spawn<Archer>(EnemyManager.instance.enemyPrefabs[0], 16);
        var shots = archer.GetComponent<Animator>().triggers;
        Do("wait 60");
        Assert.Empty(shots);
        // At x = 5 the player is 11 units short of the archer, which the test expects to be within
        // firing distance.
        P.transform.position = new Vector3(5, -2.3f);
        Do("wait 60");
        Assert.NotEmpty(shots);
        P.transform.position = new Vector3(18.5f, -2.3f);
        Do("wait 2");
        // The count is taken two steps after passing the archer at 18.5, so a shot already under
        // way is included and only later shots would change it.
        int fired = shots.Count;
        Do("wait 120");
        Assert.Equal(fired, shots.Count);
    }

    [Fact]
    public void AnArrowReachingThePlayerCostsLifeResetsTheComboAndHurts()
    {
        Do("load Game", "wait 2");
        // Raising the combo first makes the later hit of 0 show a reset rather than a counter that
        // was never touched.
        ScoreManager.instance.showHit();
        Shot(EnemyManager.instance.enemyPrefabs[0].GetComponent<Archer>().bulletPrefab, 3);
        Do("wait 40");
        // Life falls from 100 to 95, so one arrow costs 5.
        Assert.Equal(95, PowerManager.instance.life);
        Assert.Equal(0, ScoreManager.instance.hit);
        Assert.Contains("hurt", P.GetComponent<Animator>().triggers);
        Assert.Equal(0, Count<EnemyBullet>());
    }

    [Fact]
    public void ShotsStopEnemyBulletsByTheirDamageAsHitPoints()
    {
        Do("load Game", "wait 2");
        var fire = Shot(Find<GameManager>().bossPrefabs[0].GetComponent<Boss>().firePrefab, 8);
        Do("hold W 1", "wait 30");
        // After one dart the fire still holds damage 5 and the dart is gone, so darts and bullets
        // trade damage as hit points; the second dart clears the fire before it reaches the
        // player.
        Assert.Equal(5, fire.damage);
        Assert.Equal(0, Count<NinjaBullet>());
        Do("hold W 1", "wait 30");
        Assert.Equal(0, Count<EnemyBullet>());
        Assert.Equal(100, PowerManager.instance.life);
    }

    [Fact]
    public void ADartLeavesAnEnemyTheRestOfItsHealthAndASecondKillsIt()
    {
        Do("load Game", "wait 2");
        Config.setCoinMultiple(2);
        var archer = Spawn<Archer>(EnemyManager.instance.enemyPrefabs[0], 6);
        archer.aheadAttackDistance = 0;
        Do("hold W 1", "wait 30");
        Assert.Equal(2, archer.health);
        Assert.Equal(0, Count<NinjaBullet>());
        Do("hold W 1", "wait 60");
        Assert.Null(Find<Archer>());
        // With the coin multiple at 2, the kill pays 4 coins.
        Assert.Equal(4, Config.getCoin());
        Assert.Equal(1, StatisticManager.numOfKill);
    }

    [Fact]
    public void AFlyingEnemyHurtsOnceOnContactAndGoesOnceThePlayerHasPassed()
    {
        Do("load Game", "wait 2");
        var flyer = Spawn<EnemyFlying>(EnemyManager.instance.enemyPrefabs[1], 8, 0);
        Do("wait 150");
        // The flyer's contact costs 10, and only once, even though it passes through the player.
        Assert.Equal(90, PowerManager.instance.life);
        Assert.True(flyer.transform.position.x < 1);
        Do("hold D 60");
        Assert.True(flyer == null);
        Assert.Equal(0, StatisticManager.numOfKill);
    }

    [Fact]
    public void TheScoreIsTheDistanceRunAndOnlyTheBestRunWithoutAKillIsKept()
    {
        Do("load Game", "hold D 60", "wait 60");
        // The score is the floor of the player's x; for example, a player at 12.7 scores 12.
        Assert.Equal(Mathf.FloorToInt(P.getX()), ScoreManager.instance.score);
        int best = StatisticManager.runWithoutKill;
        Assert.Equal(ScoreManager.instance.score, best);
        float killedAt = P.getX();
        // Counts a kill at killedAt, and the record set before it must stay the same for the next
        // 30 steps.
        ScoreManager.instance.increaseEnemy(1);
        Do("hold D 30");
        Assert.Equal(best, StatisticManager.runWithoutKill);
        Do("hold D 60", "wait 60");
        // D is held for 90 steps after the kill against 60 before it, so the later run is longer
        // and becomes the kept value, measured from killedAt.
        Assert.Equal(Mathf.FloorToInt(P.getX() - killedAt), StatisticManager.runWithoutKill);
    }

    [Fact]
    public void InGodModeTouchingAnEnemyKillsIt()
    {
        Do("load Game", "wait 2", "set Player GodMode true");
        Spawn<Archer>(EnemyManager.instance.enemyPrefabs[0], 0.5f);
        Do("wait 2");
        Assert.Null(Find<Archer>());
        Assert.Equal(1, ScoreManager.instance.numOfKill);
        Assert.Equal(100, PowerManager.instance.life);
    }

    [Fact]
    public void TheFirstBossWaitsAheadWithBossMusicFiresWhenNearAndTakesHits()
    {
        Boss boss = FirstBoss(100);
        // Precision 1 compares after rounding to one decimal place.
        Assert.Equal(30, boss.transform.position.x, 1);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.loop && a.isPlaying && a.clip.name == "bossMusic");
        boss.transform.position = new Vector3(7, 0);
        Do("wait 1");
        Assert.Equal(2, Count<EnemyBullet>());
        boss.transform.position = new Vector3(1.6f, -2.3f);
        Do("hold Q 1");
        // One Q hit takes 10 of the 100, and god-mode contact later takes 20 more.
        Assert.Equal("90/100", PowerManager.instance.txtBossHealth.text);
        Do("wait 60");
        Assert.True(boss.transform.position.y > -2);
        P.GodMode = true;
        boss.transform.position = P.transform.position;
        Do("wait 2");
        Assert.Equal("70/100", PowerManager.instance.txtBossHealth.text);
    }

    [Fact]
    public void ABossAtZeroPaysItsStartingHealthReportsItsIndexAndTheNextBossComes()
    {
        // Signs in first, because the Play Games stub keeps achievements and scores only for a
        // signed-in player.
        MyGamePlayService.auth();
        for (int index = 1; index <= 2; index++)
        {
            Boss boss = index == 1 ? FirstBoss(30) : Find<Boss>();
            // Health is 10 so that a single Q hit, worth 10 in the first boss test, brings the
            // boss to zero.
            boss.health = 10;
            boss.transform.position = new Vector3(1.6f, -2.3f);
            Do("hold Q 1", "wait 30");
            Assert.Equal(index, GameManager.instance.getBossIndex());
            Assert.Equal(index, StatisticManager.numOfBoss);
            Assert.Null(Find<Boss>());
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.loop && a.isPlaying && a.clip.name == "backgroundMusic");
            Do("wait 600");
        }
        // The coins are the bosses' starting healths: 30 set by FirstBoss and 150 for the second
        // boss, which is left unchanged.
        Assert.Equal(30 + 150, Config.getCoin());
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["YOUR_ACHIEVEMENT_ID_LEVEL_2"]);
        Assert.IsType<Boss3>(Find<Boss>());
    }

    [Fact]
    public void BossOneFiresOnItsTimerAndBossThreeAnswersHitsWithMetalAndFire()
    {
        Do("load Game", "wait 2");
        Object.Destroy(Find<Boss>().gameObject);
        var boss1 = Spawn<Boss1>(GameManager.instance.bossPrefabs[1], 0);
        Do("wait 200");
        Assert.True(Count<EnemyBullet>() >= 1);
        boss1.transform.position = new Vector3(2, 0);
        Do("wait 150");
        Assert.True(boss1.transform.position.x >= PlayerCamera.instance.getX() + 4);
        Object.Destroy(boss1.gameObject);
        Do("wait 300");
        var boss3 = Spawn<Boss3>(GameManager.instance.bossPrefabs[2], 0);
        Do("wait 2");
        boss3.transform.position = new Vector3(1.6f, -2.3f);
        // Cleared so that only the sounds of the coming hit are checked.
        AudioSource.log.Clear();
        Do("hold Q 1");
        Assert.True(Played("metalHit"));
        Assert.Equal(2, Count<EnemyBullet>());
    }

    [Fact]
    public void EachMarkerBringsTheNextPlatformAtTheLastNextPointKeepingTwoWithFourEnemies()
    {
        Do("load Game", "wait 2");
        GameObject first = Platforms[0];
        Assert.Equal(0, EnemiesOn(first));
        TouchMarker(0);
        Assert.Equal(first.GetComponent<PlatformBackground>().nextPoint.position, Platforms[1].transform.position);
        Assert.Equal(4, EnemiesOn(Platforms[1]));
        TouchMarker(1);
        Assert.True(first == null);
        Assert.Equal(2, Count<PlatformBackground>());
        Assert.Equal(4, EnemiesOn(Platforms[1]));
    }

    [Fact]
    public void FromTheSecondBossPlatformsGetThreePlusTheBossIndexCappedByTheirPoints()
    {
        PlayerPrefs.SetInt("num_of_play", 1);
        Do("load Game", "wait 2");
        Assert.Equal("Starter1(Clone)", Platforms[0].name);
        // Two boss deaths make the boss index 2, so the next platform gets 3 + 2 = 5 enemies.
        GameManager.instance.dieBoss();
        GameManager.instance.dieBoss();
        TouchMarker(0);
        Assert.Equal(5, EnemiesOn(Platforms[1]));
        GameManager.instance.dieBoss();
        GameManager.instance.dieBoss();
        TouchMarker(1);
        // At index 4, 3 + 4 would give 7, but the platform's points cap it at 6.
        Assert.Equal(6, EnemiesOn(Platforms[1]));
    }

    [Fact]
    public void ACampaignStageBuildsFromItsPlatformsWithItsEnemiesPerPlatform()
    {
        Do("stage 1", "load Game", "wait 2");
        Assert.Equal("Wall(Clone)", Platforms[0].name);
        Assert.Equal(new Vector3(-7.8f, -4.76f), Platforms[0].transform.position);
        for (int i = 0; i < 3; i++)
        {
            // The first touch uses slot 0; after that the newest platform sits in slot 1, and its
            // marker brings the next one.
            TouchMarker(i == 0 ? 0 : 1);
            Assert.Contains(Platforms[1].name, new[] { "Wall(Clone)", "Pit(Clone)" });
            Assert.Equal(5, EnemiesOn(Platforms[1]));
        }
    }

    [Fact]
    public void FallingOnTheDeadLineEndsTheGameOnceAndReportsTheDistance()
    {
        MyGamePlayService.auth();
        Do("load Game", "hold D 60");
        P.transform.position = new Vector3(P.getX(), -12);
        Do("wait 30");
        int score = ScoreManager.instance.score;
        Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.instance.getGameState());
        // Assert.Single with a value counts only the matching items, so "dead" was set exactly
        // once among the triggers.
        Assert.Single(P.GetComponent<Animator>().triggers, "dead");
        Assert.Equal(1, Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "BigExplosion(Clone)"));
        Assert.Equal(score, PlayGamesPlatform.Instance.scores.Single().score);
        // Losing all life afterwards must not end the game again, so there is still one play and
        // one "dead" trigger.
        PowerManager.instance.decreaseLife(100);
        Assert.Equal(1, Config.getNumOfPlay());
        Assert.Single(P.GetComponent<Animator>().triggers, "dead");
    }

    [Fact]
    public void LifeAtZeroEndsTheGameAndEnemiesStop()
    {
        Do("load Game", "wait 2");
        var archer = Spawn<Archer>(EnemyManager.instance.enemyPrefabs[0], 8);
        PowerManager.instance.decreaseLife(100);
        Assert.False(GameManager.instance.isPlayingGame());
        Do("wait 120");
        Assert.DoesNotContain("fire", archer.GetComponent<Animator>().triggers);
        Assert.Equal(1, Config.getNumOfPlay());
    }

    [Fact]
    public void EffectsAppearWhereCalledAndGoAfterTheirTimes()
    {
        Do("load Game", "wait 2");
        var at = new Vector3(3, 1);
        EffectManager.instance.showFloodEffect(at);
        EffectManager.instance.showWeaponHit(at);
        EffectManager.instance.showExplosionEffectBig(at);
        Do("hold Space 1");
        // The jump effect is matched by name because it appears at the player and not at the
        // point; the expected order is the order of creation.
        string[] names = Object.FindObjectsOfType<Transform>().Where(t => t.position == at || t.gameObject.name == "JumpEffect(Clone)").Select(t => t.gameObject.name).ToArray();
        Assert.Equal(new[] { "FloodEffect(Clone)", "WeaponHit(Clone)", "BigExplosion(Clone)", "JumpEffect(Clone)" }, names);
        Do("wait 30");
        // After 30 steps only the big explosion is left, and it is gone by the check 90 steps
        // later.
        Assert.Equal(new[] { "BigExplosion(Clone)" }, Object.FindObjectsOfType<Transform>().Where(t => t.position == at).Select(t => t.gameObject.name));
        Assert.Null(Find<AutoDestroy>());
        Do("wait 90");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.position == at);
    }
}
