// The player's jobs in the Game scene: run, jump, sword, shuriken and the three skills.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Read anew on each use, so it follows the Player of whichever scene is loaded.
    /// </summary>
    static Player P { get { return Player.instance; } }

    /// <summary>
    /// Builds a box collider on the ground layer centred at (x, y). Tagged Through, it is a
    /// platform the player jumps up through, as that test checks.
    /// </summary>
    static GameObject Solid(float x, float y, float width, float height, string tag = "Untagged")
    {
        var g = new GameObject("TestSolid") { layer = Scenes.GroundLayer, tag = tag };
        g.transform.position = new Vector3(x, y);
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return g;
    }

    /// <summary>
    /// Counts live Instantiate copies, which Unity names with a (Clone) suffix. Each GameObject has
    /// one Transform, so each copy is counted once.
    /// </summary>
    static int Count(string cloneName) { return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == cloneName + "(Clone)"); }

    [Fact]
    public void HoldingARunKeyRunsThatWayWithTheCameraLeadingAndReleasingStops()
    {
        Do("load Game", "wait 20", "hold D 60");
        Assert.True(P.getX() > 4);
        // The camera leads by 4 units on the facing side: player x + 4 facing right, and x - 4
        // once the sprite's x scale turns negative.
        Assert.Equal(P.getX() + 4, PlayerCamera.instance.getX(), 3);
        Do("wait 30");
        float stopped = P.getX();
        Do("wait 30");
        Assert.Equal(stopped, P.getX(), 2);
        Do("hold A 40");
        Assert.True(P.getX() < stopped - 1);
        Assert.True(P.playerSpriteObject.localScale.x < 0);
        Assert.Equal(P.getX() - 4, PlayerCamera.instance.getX(), 3);
    }

    [Fact]
    public void AutoRunRunsRightWithoutKeys()
    {
        Do("load Game", "set Player isAutoRun true", "wait 60");
        Assert.True(P.getX() > 3);
    }

    [Fact]
    public void JumpThenDoubleJumpAreCountedAndLandingSoundsOnce()
    {
        Do("load Game", "wait 20", "hold Space 5");
        Assert.Equal(1, StatisticManager.numOfJump);
        Assert.True(Played("jump"));
        Do("wait 10", "hold Space 3");
        Assert.Equal(1, StatisticManager.numOfJumpApex);
        // Clearing the log first means a count of exactly one landSound shows the landing sound
        // plays once rather than repeating.
        AudioSource.log.Clear();
        Do("wait 120");
        Assert.True(P.controller.collisions.below);
        Assert.Equal(1, AudioSource.log.Count(c => c == "landSound"));
    }

    /// <summary>
    /// Holds Space and lets go after holdFrames frames, keeping the highest y over 90 frames.
    /// Adding 2.3 measures from y = -2.3, where the player stands on the ground, so a peak at 0.7
    /// gives 3.0.
    /// </summary>
    static float Peak(int holdFrames)
    {
        Do("load Game", "wait 20");
        float peak = P.transform.position.y;
        Engine.Hold(KeyCode.Space);
        for (int i = 0; i < 90; i++)
        {
            if (i == holdFrames) Engine.Release(KeyCode.Space);
            Engine.Frame();
            peak = Mathf.Max(peak, P.transform.position.y);
        }
        return peak + 2.3f;
    }

    [Fact]
    public void ReleasingJumpEarlyCapsTheHeightBetweenMinAndMax()
    {
        // A 60-frame hold reaches full height, while letting go after one frame cuts the jump
        // short.
        float full = Peak(60), tapped = Peak(1);
        Assert.InRange(full, 2.8f, 3.1f);
        Assert.InRange(tapped, 0.9f, 1.6f);
    }

    [Fact]
    public void APlatformTaggedThroughIsJumpedUpThroughAndDroppedThroughWithS()
    {
        Do("load Game", "wait 20");
        // Its top edge is at -1 + 0.15 = -0.85, above the player's ground height of -2.3, so a
        // full jump rises through it.
        Solid(3, -1, 4, 0.3f, "Through");
        P.transform.position = new Vector3(3, -2.3f);
        Do("hold Space 30", "wait 60");
        Assert.True(P.controller.collisions.below);
        Assert.Equal(-0.15f, P.transform.position.y, 1);
        Do("hold S 3", "wait 60");
        Assert.Equal(-2.3f, P.transform.position.y, 1);
    }

    [Fact]
    public void FallingAgainstAWallSlidesAtCappedSpeedAndJumpsOff()
    {
        Do("load Game", "wait 20");
        Solid(3, 0, 1, 10);
        Engine.Hold(KeyCode.D);
        Do("wait 40", "hold Space 30");
        while (P.velocity.y >= 0) Engine.Frame();
        Do("wait 20");
        Assert.True(P.controller.collisions.right);
        Assert.True(P.slideWallEffectRight.activeSelf);
        Assert.True(P.soundFx.isPlaying);
        // The fall speed may exceed wallSlideSpeedMax by less than 1.
        Assert.True(P.velocity.y > -P.wallSlideSpeedMax - 1);
        float y = P.transform.position.y;
        Do("hold Space 1");
        // A wall jump pushes left, away from the wall on the right, and up.
        Assert.True(P.velocity.x < 0 && P.transform.position.y > y);
    }

    [Fact]
    public void SwordKillsAnEnemyInItsAreaPaysAndCoolsDown()
    {
        Do("load Game", "wait 20");
        // Spawns the first enemy prefab 1.2 units to the right at ground height; the test later
        // expects no Archer to be left.
        Object.Instantiate(EnemyManager.instance.enemyPrefabs[0], new Vector3(1.2f, -2.3f), Quaternion.identity);
        Do("hold Q 1");
        Assert.True(P.swordRangeArea.activeSelf);
        Assert.False(P.allowMeleeAttack);
        // A press during the cooldown does not swing, so numOfSword stays at 1.
        Do("hold Q 1");
        Assert.Equal(1, StatisticManager.numOfSword);
        Do("wait 20");
        Assert.False(P.swordRangeArea.activeSelf);
        Assert.Null(Find<Archer>());
        Assert.Equal(2, ScoreManager.instance.coin);
        Assert.Equal(1, ScoreManager.instance.numOfKill);
        Assert.Equal(1, StatisticManager.numOfKill);
        Do("wait 10");
        Assert.True(P.allowMeleeAttack);
    }

    [Fact]
    public void FromSwordLevelSixASecondSlashFlies()
    {
        PlayerPrefs.SetInt("sword_level", 6);
        Do("load Game", "wait 20", "hold Q 1");
        Assert.Equal(1, Count("SwordSlash"));
        Do("wait 40");
        Assert.Equal(0, Count("SwordSlash"));
    }

    [Fact]
    public void ShurikenThrowsTheDartOfItsLevelAndSpendsOneUntilNoneAreLeft()
    {
        PlayerPrefs.SetInt("shuriken_level", 2);
        PlayerPrefs.SetInt("number_of_shuriken", 1);
        Do("load Game", "wait 20", "hold W 1");
        // Level 2 throws a Dart1 and spends the only shuriken. The second press has none to throw,
        // so the dart count and the fire statistic both stay at 1.
        Assert.Equal(1, Count("Dart1"));
        Assert.Equal(0, WeaponManager.instance.getNumberOfShuriken());
        Do("hold W 1");
        Assert.Equal(1, Count("Dart1"));
        Assert.Equal(1, StatisticManager.numOfShurikenFire);
    }

    [Fact]
    public void SkillOneCostsTenPowerAndNeedsIt()
    {
        // Power starts at 100 and skill one takes 10. decreasePower refuses 91 from 90 and returns
        // false; taking 85 then leaves 5, too little for another skill one.
        Do("load Game", "wait 20", "hold E 1");
        Assert.Equal(1, Count("LightBall0"));
        Assert.Equal(90, PowerManager.instance.power);
        Assert.False(PowerManager.instance.decreasePower(91));
        PowerManager.instance.decreasePower(85);
        Do("hold E 1");
        Assert.Equal(1, Count("LightBall0"));
        Assert.Equal(5, PowerManager.instance.power);
    }

    [Fact]
    public void SkillTwoSpinsInGodModeForItsTimeWithTheControllerHidden()
    {
        Do("load Game", "wait 20", "click Player SkillAttack2", "wait 30");
        Assert.Equal(60, PowerManager.instance.power);
        Assert.True(P.isGodMode() && P.ninjaRotationObject.activeSelf && !P.playerImage.activeSelf);
        Assert.False(GameCanvasHandler.instance.controller.activeSelf);
        Assert.True(P.transform.position.y > 0);
        // Waits the skill's current timer times 60, so the effect has ended before the checks
        // below.
        Do("wait " + (60 * WeaponManager.instance.getSkill2TimerCurrent()));
        Assert.False(P.isGodMode() || P.ninjaRotationObject.activeSelf);
        Assert.True(GameCanvasHandler.instance.controller.activeSelf && P.playerImage.activeSelf);
    }

    [Fact]
    public void SkillThreeRecallsTheDragonForSixtyPower()
    {
        // Skill three takes 60 power, 100 to 40. With 40 left, the second click recalls nothing,
        // so numOfSkill3 stays at 1.
        Do("load Game", "wait 20", "click Player SkillAttack3");
        Assert.Equal(1, Count("DragonRecall"));
        Assert.Equal(40, PowerManager.instance.power);
        Do("click Player SkillAttack3");
        Assert.Equal(1, StatisticManager.numOfSkill3);
    }

    [Fact]
    public void AKilledPlayerRespawnsWholeAtTheCheckpoint()
    {
        Do("load Game", "wait 20", "click Player Kill", "wait 30");
        // Respawning at (3, 0) puts the player back at x = 3, with the sprite child aligned to it.
        P.RespawnAt(new Vector2(3, 0));
        Do("wait 60");
        Assert.Equal(3, P.getX(), 2);
        Assert.Equal(P.transform.position, P.playerSpriteObject.position);
        Assert.True(P.isPlaying && P.controller.collisions.below);
    }
}
