/*
 * A boss variant that fires one straight leftward bullet on a fixed timer from Start onward. Its
 * Update repeats the base approach and fire logic, and also keeps the boss at least 4 units ahead
 * of the camera by picking new nearby targets.
 */
using UnityEngine;

public class Boss1 : Boss
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _loopTotal = numberOfLoop;
        reposition();
        if(isFlyingSound)
            InvokeRepeating("playFlySound", 0f, 1f);
        // This repeats fire every loopTimer seconds regardless of isFiringLoop. numberOfLoop is
        // never used up here, because this fire does not reschedule itself.
        InvokeRepeating("fire", loopTimer, loopTimer);
        _maxHealth = health;
        updateBossHealthUI();
    }

    public override void fire()
    {
        if (GameManager.instance.getGameState() != GameManager.GameState.PLAYING)
            return;
        Vector3 attackPos = new Vector3(attackPoint.position.x, attackPoint.position.y, -1);
        SoundManager.instance.playFireLight();
        Vector2 dir = Vector2.left;
        EnemyBullet b = Instantiate(firePrefab, attackPos, Quaternion.identity);
        b.setExplosion();
        b.destroyOnDelay = true;
        b.initialize(dir, Vector2.zero);
    }

    // Update is called once per frame
    void Update()
    {
        float distance = transform.position.x -
                            Player.instance.gameObject.transform.position.x;
        if (!fired)
        {
            if(distance > 0 && distance < attackDistance)
            {
                fire();
                fired = true;
            }
        }
        else
        {
            if(distance < attackReposition)
            {
                reposition();
            }
        }
        if (GameManager.instance.getGameState() == GameManager.GameState.PLAYING)
        {
            float step = speed * Time.deltaTime; // calculate distance to move
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, step);
        }
        // While the boss is within 4 units of the camera's x, each frame picks a new target 4 to 8
        // units ahead at a height between -3 and 4.
        if(transform.position.x < PlayerCamera.instance.getX() + 4)
        {
            reposMoving();
        }
    }

    private void reposMoving()
    {
        float cameraX = PlayerCamera.instance.getX();
        float nextX = Random.Range(cameraX + 4, cameraX + 8);
        float nextY = Random.Range(-3f, 4);
        targetPos = new Vector3(nextX, nextY, transform.position.z);
    }

    /// <summary>
    /// Left empty, so hits neither send the boss upward nor replace its camera-relative target.
    /// </summary>
    protected override void runAway() { }
}
