/*
 * Fires one straight leftward bullet on a repeating timer. The Enemy base starts the timer as the
 * player approaches and stops it once the player has passed. archerLevel picks the sound.
 */
using UnityEngine;

public class Archer : Enemy
{
    public EnemyBullet bulletPrefab;
    public float firePerSecond = 1;
    public int archerLevel = 0;

    public override void startFire()
    {
        // Clearing any existing repeat first stops a second start from running two timers at once.
        CancelInvoke("fire");
        InvokeRepeating("fire", 0, firePerSecond);
    }

    public override void endFire(bool isDieByEnd = false)
    {
        CancelInvoke("fire");
    }

    public override void fire()
    {
        if (GameManager.instance.getGameState() != GameManager.GameState.PLAYING)
            return;
        _anim.SetTrigger("fire");
        if(archerLevel < 3)
            SoundManager.instance.playArrow();
        else
            SoundManager.instance.playFireLight();
        Vector2 dir = Vector2.left;
        EnemyBullet b = Instantiate(bulletPrefab, attackPoint.position, Quaternion.identity);
        b.initialize(dir, Vector2.zero);
    }
}
