/*
 * A boss variant whose hits produce an explosion and a metal-hit sound instead of the flood
 * effect. Each hit also moves it toward a random point 7 to 10 units ahead of the camera, and with
 * fireAfterAutoMoving it fires at once. Each shot is two leftward bullets: fired on a timer when
 * isFiringLoop is set, and also by the in-range check in Update. The inherited hit handler still
 * calls runAway a second after each hit, which sends it toward y 9.
 */
using UnityEngine;

public class Boss3 : Boss
{
    public bool fireAfterAutoMoving = false;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _loopTotal = numberOfLoop;
        reposition();
        if (isFlyingSound)
            InvokeRepeating("playFlySound", 0f, 1f);
        // Here isFiringLoop means a steady repeat every loopTimer seconds; this fire never counts
        // down numberOfLoop.
        if(isFiringLoop)
            InvokeRepeating("fire", loopTimer, loopTimer);
        _maxHealth = health;
        updateBossHealthUI();
    }

    private void autoMoving()
    {
        float cameraX = PlayerCamera.instance.getX();
        float nextX = Random.Range(cameraX + 7, cameraX + 10);
        float nextY = Random.Range(-1.3f, 4.5f);
        targetPos = new Vector3(nextX, nextY, transform.position.z);
    }

    public override void fire()
    {
        if (GameManager.instance.getGameState() != GameManager.GameState.PLAYING)
            return;
        Vector3 attackPos = new Vector3(attackPoint.position.x, attackPoint.position.y, -1);
        SoundManager.instance.playFireLight();
        Vector2 direction = Vector2.left;
        EnemyBullet b = Instantiate(firePrefab, attackPos, Quaternion.identity);
        b.setExplosion();
        b.destroyOnDelay = true;
        b.initialize(direction, Vector2.zero);
        EnemyBullet b2 = Instantiate(firePrefab, attackPos, Quaternion.identity);
        b2.setExplosion();
        b2.destroyOnDelay = true;
        b2.initialize(direction, Vector2.zero);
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
    }

    public override void showBossFloodEffect()
    {
        EffectManager.instance.showExplosionEffect(transform.position);
        SoundManager.instance.playMetalHit();
    }

    /// <summary>
    /// The base hit handler calls this at once and runAway one second later, so after a hit the
    /// boss first heads to the camera-relative point and then rises toward y 9.
    /// </summary>
    public override void _pushBack()
    {
        transform.position += Vector3.right * 1.5f;
        autoMoving();
        // Each hit then triggers an extra shot that skips the fired flag, although fire still
        // requires the PLAYING state.
        if (fireAfterAutoMoving)
        {
            fire();
        }
    }
}
