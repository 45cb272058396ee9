/*
 * Drives a flying boss that jumps 30 units ahead of the player, drifts toward a target point,
 * fires once the player comes within range and repositions after the player has passed far enough.
 * Hits from the player's god-mode body, a sword or projectiles subtract health and push it right,
 * and a second later send it upward. Each change to health is mirrored to the health bar. At zero
 * health it cancels all timers, reports the death, pays coins equal to its starting health and
 * destroys itself. fire, reposition, the push-back, the hit effect and runAway are virtual for
 * subclasses.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public Transform attackPoint;
    public Transform attackPoint1;
    public Transform attackPoint2;
    public EnemyBullet firePrefab;
    public Animator anim;

    /// <summary>
    /// Delay in seconds before the next shot of a firing loop; subclasses also use it as their
    /// repeat interval.
    /// </summary>
    public float loopTimer = 1f;
    /// <summary>
    /// Shots per pass when isFiringLoop is set; fire counts it down and reposition restores it from
    /// _loopTotal.
    /// </summary>
    public int numberOfLoop = 2;
    public int health = 100;
    /// <summary>
    /// Captured from health in Start, so the health bar percentage and the coin reward both use the
    /// starting value.
    /// </summary>
    protected int _maxHealth = 100;

    /// <summary>
    /// Update fires when the boss is ahead of the player by more than 0 and less than this many
    /// units.
    /// </summary>
    public float attackDistance = 8;
    /// <summary>
    /// After firing, the boss repositions once distance drops below this value, i.e. the player has
    /// passed it by more than 10 units by default.
    /// </summary>
    public float attackReposition = -10;
    public float speed = 5f;
    /// <summary>
    /// Point that Update moves toward; set by reposition and runAway.
    /// </summary>
    protected Vector3 targetPos;
    /// <summary>
    /// Set after the first shot of a pass, so Update fires only once until reposition clears it.
    /// </summary>
    protected bool fired = false;
    public bool isFiringLoop = false;
    protected int _loopTotal;
    protected bool _isReceivingHurt = false;
    public bool isFlyingSound = true;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        _loopTotal = numberOfLoop;
        reposition();
        InvokeRepeating("playFlySound", 0f, 1f);
        // Taken before the first health bar update, so the bar starts at 100 percent.
        _maxHealth = health;
        updateBossHealthUI();
    }

    protected void playFlySound()
    {
        SoundManager.instance.playFlyBossSound();
        // The sound still plays on the call that finds the shop UI; only the later repeats are
        // cancelled.
        if (ShopSkillUI.instance != null)
        {
            CancelInvoke("playFlySound");
        }
    }

    public virtual void fire()
    {
        if (GameManager.instance.getGameState() != GameManager.GameState.PLAYING)
            return;
        Vector3 attackPos = new Vector3(attackPoint.position.x, attackPoint.position.y, -1);
        SoundManager.instance.playFireLight();
        // The first bullet travels left and downward, rotated to match the attack point; the
        // second travels straight left without that rotation.
        Vector2 dir = new Vector2(-1f, -0.5f); 
        EnemyBullet b = Instantiate(firePrefab, attackPos, Quaternion.identity);
        b.customQuaternion = attackPoint.transform.rotation;
        b.setExplosion();
        b.destroyOnDelay = true;
        b.initialize(dir, Vector2.zero, true);
        dir = Vector2.left;
        EnemyBullet b2 = Instantiate(firePrefab, attackPos, Quaternion.identity);
        b2.setExplosion();
        b2.destroyOnDelay = true;
        b2.initialize(dir, Vector2.zero, false);

        // fire reschedules itself: with numberOfLoop 2 there is the immediate shot plus one more
        // after loopTimer, and then the count stays at 1 until reposition. A delayed call that
        // lands outside PLAYING returns early and ends the loop.
        if (isFiringLoop && numberOfLoop > 1)
        {
            numberOfLoop -= 1;
            CancelInvoke("fire");
            Invoke("fire", loopTimer);
        }
    }

    public void firemove()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Positive while the boss is to the right of the player, negative once the player has
        // passed it.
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

    public virtual void reposition()
    {
        // Restores the loop count and re-arms firing for the next pass.
        numberOfLoop = _loopTotal;
        fired = false;
        // Example: with the player at x 12 the boss is placed at x 42, at a random height between
        // -1 and 4. targetPos equals the new position, so in this class it stays there until a hit
        // triggers runAway.
        Vector3 newPos = new Vector3(Player.instance.gameObject.transform.position.x + 30,
                                     Random.Range(-1f, 4f), this.transform.position.z);
        transform.position = newPos;
        targetPos = newPos;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // While set, every hit is ignored, projectiles included; only god-mode contact and sword
        // hits open this window. A boss already brought to zero ignores further hits too.
        if (_isReceivingHurt || health <= 0)
            return;
        string tag = other.gameObject.tag;
        int damage;
        // God-mode contact deals the power registered for the skill2 weapon tag and opens a 0.5
        // second window that ignores further hits.
        if (tag == "Player" && Player.instance.isGodMode())
        {
            ScoreManager.instance.showHit();
            anim.SetTrigger("hurt");
            _pushBack();
            Invoke("turnOnReceiveHurt", 0.5f);
            // runAway cancels every pending runAway when it runs, so several hits within one
            // second produce a single move.
            Invoke("runAway", 1);
            _isReceivingHurt = true;
            showBossFloodEffect();
            damage = WeaponManager.instance.getPowerByTag("ninja_weapon_skill2");
            health -= damage;
            updateBossHealthUI();
            if (health <= 0)
            {
                EffectManager.instance.showExplosionEffectBig(transform.position);
                destroyMe();
            }
        }
        else if(tag == "ninja_weapon_sword")
        {
            // Sword hits use the sword's own power and a 0.7 second window.
            ScoreManager.instance.showHit();
            anim.SetTrigger("hurt");
            _pushBack();
            Invoke("turnOnReceiveHurt", 0.7f);
            Invoke("runAway", 1);
            _isReceivingHurt = true;
            showBossFloodEffect();
            damage = WeaponManager.instance.getPowerByTag(tag);
            health -= damage;
            updateBossHealthUI();
            if (health <= 0)
            {
                EffectManager.instance.showExplosionEffectBig(transform.position);
                destroyMe();
            }
        }
        else if (tag == "ninja_weapon_shuriken" || tag == "ninja_weapon_sword2" 
                || tag == "ninja_weapon_skill" || tag == "ninja_weapon_skill1" 
                || tag == "ninja_weapon_skill2" || tag == "ninja_weapon_skill3")
        {
            // Projectile and skill hits take their damage from the NinjaBullet and destroy the
            // projectile. They open no hurt window, so several can land in quick succession.
            NinjaBullet nb = other.gameObject.GetComponent<NinjaBullet>();
            damage = nb.getDamage();
            Destroy(other.gameObject);
            ScoreManager.instance.showHit();
            anim.SetTrigger("hurt");
            _pushBack();
            Invoke("runAway", 1);
            showBossFloodEffect();
            health -= damage;
            updateBossHealthUI();
            if (health <= 0)
            {
                EffectManager.instance.showExplosionEffectBig(transform.position);
                destroyMe();
            }
        }
    }

    public virtual void showBossFloodEffect()
    {
        EffectManager.instance.showFloodEffect(transform.position);
        SoundManager.instance.playFloodAttackBoss();
    }

    protected void destroyMe()
    {
        // Cancels every pending Invoke on this object, including fire loops, runAway, the fly
        // sound and the hurt-window reset, before the object is destroyed.
        CancelInvoke();
        GameManager.instance.dieBoss();
        SoundManager.instance.playExplosion();
        // The coin reward equals the starting health, e.g. 100 coins at the default health.
        ScoreManager.instance.increaseCoin(_maxHealth);
        StatisticManager.numOfBoss += 1;
        Destroy(gameObject);
    }

    public virtual void _pushBack()
    {
        // Shifts the boss 1.5 units along +x right after the hit.
        transform.position += Vector3.right * 1.5f;
    }

    protected virtual void runAway()
    {
        CancelInvoke("runAway");
        // Picks a point up to 7 units to either side of the current x at height 9, so the boss
        // flies upward until the next reposition.
        targetPos = new Vector3(Random.Range(transform.position.x - 7f, transform.position.x + 7f), 
                                9, transform.position.z);
    }

    protected void turnOnReceiveHurt()
    {
        _isReceivingHurt = false;
    }

    public void updateBossHealthUI()
    {
        // Multiplying by 1f forces float division; with integers alone, 50 / 100 would give 0.
        float percent = 1f * health / _maxHealth;
        PowerManager.instance.setBossHealth(percent, health, _maxHealth);
    }
}
