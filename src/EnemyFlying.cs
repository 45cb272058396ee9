/*
 * An enemy that dives at the player. When the player comes within aheadAttackDistance, it plays a
 * fire sound and starts chasing the player's current position each frame, and the chase stops once
 * it is left of the player. When the player has passed it by endAttackDistance, it is removed with
 * no reward. Killing it pays coins and counts a kill, but unlike the base class it plays no death
 * sound.
 */
using UnityEngine;

public class EnemyFlying : Enemy
{
    public float speed = 5f;
    private Vector3 targetPos;
    private bool _isMoving;

    void Start()
    {
        targetPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.isPlayingGame())
        {
            if (!_startedFire)
            {
                if (transform.position.x - Player.instance.getX() <= aheadAttackDistance)
                {
                    _startedFire = true;
                    startFire();
                }
            }
            else
            {
                if (!_endedFire)
                {
                    if (Player.instance.getX() - transform.position.x >= endAttackDistance)
                    {
                        _endedFire = true;
                        // Passing true makes endFire destroy the enemy without coins or a kill
                        // count.
                        endFire(true);
                    }
                }
            }

            if (_isMoving)
            {
                float step = speed * Time.deltaTime; // calculate distance to move
                transform.position = Vector3.MoveTowards(transform.position, targetPos, step);
                // Retargeting after each step follows the player's latest position, and ends the
                // chase once this enemy's x is below the player's.
                _reTargetPos();
            }
        }
    }

    void _reTargetPos()
    {
        Vector3 playerPos = Player.instance.gameObject.transform.position;
        targetPos = new Vector3(playerPos.x, playerPos.y, transform.position.z);
        //Move to player until run out
        if(transform.position.x < playerPos.x)
        {
            _isMoving = false;
        }
    }

    public override void startFire()
    {
        fire();
        _isMoving = true;
    }

    public override void endFire(bool isDieByEnd = false)
    {
        _isMoving = false;
        if (isDieByEnd)
        {
            Destroy(gameObject);
        }
    }

    public override void fire()
    {
        if (GameManager.instance.getGameState() != GameManager.GameState.PLAYING)
            return;
        SoundManager.instance.playFireLight();
        _reTargetPos();
    }

    public override void destroyMe()
    {
        ScoreManager.instance.increaseCoin(coinValue);
        ScoreManager.instance.increaseEnemy(1);
        StatisticManager.numOfKill += 1;
        Destroy(gameObject);
    }
}
