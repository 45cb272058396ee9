/*
 * Base for ground enemies. During play, it starts firing once it is within aheadAttackDistance
 * ahead of the player and stops once the player has passed it by endAttackDistance; each of these
 * happens once. God-mode contact or a skill hit destroys it at once with an explosion, a sword hit
 * destroys it after 0.3 seconds, and shurikens subtract health. Dying pays coinValue coins, counts
 * a kill and removes the object. Subclasses supply fire and may override the start, end and
 * destroy steps.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
    public Transform attackPoint;
    /// <summary>
    /// Firing starts when the enemy's x minus the player's x drops to this value or below, e.g. 3
    /// units ahead.
    /// </summary>
    public float aheadAttackDistance = 3f;
    public float endAttackDistance = 2f;
    public int health = 7;
    public int coinValue = 2;
    /// <summary>
    /// When set, touching the player without god mode costs selfDamageValue life, only once,
    /// because the flag then clears.
    /// </summary>
    public bool isSelfDamage = false;
    public int selfDamageValue = 10;

    protected Animator _anim;
    /// <summary>
    /// Set on the fatal hit, so later triggers, including those during the 0.3 second delayed
    /// destruction, are ignored.
    /// </summary>
    protected bool _isDead;
    protected bool _startedFire;
    protected bool _endedFire;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _anim = GetComponent<Animator>();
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
            } else
            {
                if (!_endedFire) { 
                    // Example: an enemy at x 20 with endAttackDistance 2 stops firing when the
                    // player reaches x 22.
                    if (Player.instance.getX() - transform.position.x >= endAttackDistance)
                    {
                        _endedFire = true;
                        endFire();
                    }
                }
            }
        }
    }

    public virtual void startFire() { }

    public virtual void endFire(bool isDieByEnd=false) { }

    public abstract void fire();

    public virtual void destroyMe()
    {
        ScoreManager.instance.increaseCoin(coinValue);
        ScoreManager.instance.increaseEnemy(1);
        SoundManager.instance.playEnemyDie();
        StatisticManager.numOfKill += 1;
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_isDead)
            return;
        string tag = other.gameObject.tag;
        int damage;
        if (tag == "Player")
        {
            if (Player.instance.isGodMode())
            {
                ScoreManager.instance.showHit();
                _isDead = true;
                endFire();
                showEffectExplosion();
                destroyMe();
            } else if (isSelfDamage)
            {
                Player.instance.showHurt(false);
                PowerManager.instance.decreaseLife(selfDamageValue);
                ScoreManager.instance.resetHit();
                isSelfDamage = false;
            }
        }
        else if (tag == "ninja_weapon_sword")
        {
            ScoreManager.instance.showHit();
            _isDead = true;
            endFire();
            showEffectFlood();
            destroyDelay();
        }
        else if(tag == "ninja_weapon_shuriken" || tag == "ninja_weapon_sword2")
        {
            ScoreManager.instance.showHit();
            showEffectFlood();
            NinjaBullet nb = other.gameObject.GetComponent<NinjaBullet>();
            damage = nb.getDamage();
            // nb.decreaseDamage receives the health before the hit; health then drops by the
            // bullet's damage, e.g. 7 minus 10 gives -3 and the enemy dies.
            nb.decreaseDamage(health);
            health -= damage;
            if (health <= 0)
            {
                _isDead = true;
                endFire();
                destroyDelay();
            }
        }
        else if(tag == "ninja_weapon_skill" || tag == "ninja_weapon_skill1" 
            || tag == "ninja_weapon_skill2" || tag == "ninja_weapon_skill3")
        {
            ScoreManager.instance.showHit();
            _isDead = true;
            endFire();
            showEffectExplosion();
            destroyMe();
        }
    }

    public void showEffectFlood()
    {
        EffectManager.instance.showFloodEffect(transform.position);
        SoundManager.instance.playFloodAttack();
    }

    public void showEffectExplosion()
    {     
        EffectManager.instance.showExplosionEffect(transform.position);
        SoundManager.instance.playExplosion();
    }

    public virtual void destroyDelay()
    {
        // destroyMe runs 0.3 seconds later; _isDead, already set by every caller, blocks repeated
        // hits in the meantime.
        Invoke("destroyMe", 0.3f);
    }
}
