// The Tutorial scene: its platforms and the checkpoint that waits for a double jump.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : SceneTest
{
    [Fact]
    public void TheCheckpointFreezesTheGameUntilADoubleJumpFinishesStepOne()
    {
        Do("load Tutorial", "wait 2");
        // Engine.Hold keeps D down through the later waits, so the player keeps walking right.
        Engine.Hold(KeyCode.D);
        Do("wait 90");
        Assert.True(Player.instance.getX() > 6.5f);
        Assert.Equal(1, Time.timeScale);
        // The jump held for 30 reaches the checkpoint, which sets the time scale to 0.
        Do("hold Space 30");
        Assert.Equal(0, Time.timeScale);
        Vector3 frozenAt = Player.instance.transform.position;
        Do("wait 30");
        // While frozen, the player does not move.
        Assert.Equal(frozenAt, Player.instance.transform.position);
        AudioSource.log.Clear();
        // One more Space press is the second jump. It restores the time scale and plays
        // correctSound before jump.
        Do("hold Space 1");
        Assert.Equal(1, Time.timeScale);
        // Walking keeps logging "step", so those entries are dropped before comparing.
        Assert.Equal(new[] { "correctSound", "jump" }, AudioSource.log.Where(c => c != "step"));
        Do("click TutorialSoundHelper playCheckedSound");
        Assert.Equal("correctSound", AudioSource.log.Last());
    }

    [Fact]
    public void EachMarkerBringsANextPlatformWithoutEnemiesAndTwoAreKept()
    {
        Do("load Tutorial", "wait 2");
        Assert.True(Config.isTutorial);
        var saved = PlatformManagerTut.instance.savedBgs;
        for (int i = 0; i < 3; i++)
        {
            // The first marker is on the starting platform. After that, the newer platform sits at
            // index 1.
            Player.instance.transform.position = saved[i == 0 ? 0 : 1].GetComponent<PlatformBackground>().needMoreBgObject.transform.position;
            Do("wait 2");
            // Each new platform is placed at the previous platform's nextPoint, and the kept pair
            // shifts by one.
            Assert.Equal(saved[0].GetComponent<PlatformBackground>().nextPoint.position, saved[1].transform.position);
        }
        // Only two platforms remain, and none of them spawns an enemy.
        Assert.Equal(2, Object.FindObjectsOfType<PlatformBackground>().Length);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
    }
}
