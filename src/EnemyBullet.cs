/*
 * A straight-line enemy projectile. initialize sets its direction, an optional rotation and a
 * mirrored sprite; Update then moves it by direction plus the horizontal part of initialVelocity,
 * times speed. It hurts the player on contact unless the player is in god mode. Ninja weapons
 * destroy it, except shurikens and second swords, which wear its damage down. An end_of_weapon
 * trigger removes bullets that are not on the 4 second timer.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    Vector2 direction, initialVelocity;
    public float speed;
    public int damage = 5;
    public bool destroyOnDelay = false;
    [HideInInspector]
    public Quaternion customQuaternion;
    /// <summary>
    /// Marks fire-type bullets; changes the player's hurt reaction, and the effect and sound shown
    /// when a weapon hits the bullet.
    /// </summary>
    bool _isExplosion = false;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        if (destroyOnDelay)
        {
            // Start runs after the spawning method has returned, so setting destroyOnDelay right
            // after Instantiate still takes effect here.
            Destroy(gameObject, 4f);
        }
    }

    public void setExplosion()
    {
        _isExplosion = true;
    }

    public void initialize(Vector2 directionRef, Vector2 initVelocity, bool useCustomQuaternion=false)
    {
        direction = directionRef;
        initialVelocity = initVelocity;
        if (useCustomQuaternion)
        {
            transform.rotation = customQuaternion;
        }
        // Multiplying the x scale by direction.x flips the sprite for leftward travel; for
        // example, (-1, -0.5) multiplies it by -1.
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * direction.x,
                                                        gameObject.transform.localScale.y,
                                                        gameObject.transform.localScale.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Only the x of initialVelocity is added; e.g. direction (-1, -0.5) with speed 6 moves 6
        // units left and 3 down per second.
        transform.Translate((direction + new Vector2(initialVelocity.x, 0)) * speed * Time.deltaTime, Space.World);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Outside PLAYING, the bullet passes through everything without effect.
        if (GameManager.instance.getGameState() != GameManager.GameState.PLAYING)
            return;
        string tag = other.gameObject.tag;
        int damage;
        if (tag == "Player")
        {
            if (Player.instance.isGodMode())
            {
                SoundManager.instance.playMetalHit();
                EffectManager.instance.showWeaponHit(transform.position);
                destroyMe();
            }
            else
            {
                Player.instance.showHurt(_isExplosion);
                PowerManager.instance.decreaseLife(this.damage);
                ScoreManager.instance.resetHit();
                destroyMe();
            }
        }
        else if (tag == "ninja_weapon_sword" || tag == "ninja_weapon_shuriken"
            || tag == "ninja_weapon_sword2" || tag == "ninja_weapon_skill"
            || tag == "ninja_weapon_skill1" || tag == "ninja_weapon_skill2" 
            || tag == "ninja_weapon_skill3")
        {
            if (_isExplosion)
            {
                EffectManager.instance.showExplosionEffect(transform.position);
                SoundManager.instance.playFireLight();
            }
            else
            {
                SoundManager.instance.playMetalHit();
                EffectManager.instance.showWeaponHit(transform.position);
            }
            if (tag == "ninja_weapon_shuriken" || tag == "ninja_weapon_sword2")
            {
                NinjaBullet nb = other.gameObject.GetComponent<NinjaBullet>();
                damage = nb.getDamage();
                nb.decreaseDamage(this.damage);
                // The bullet and the weapon wear each other down: a 5-damage bullet hit by a
                // 3-damage shuriken keeps 2 and survives.
                this.damage -= damage;
                if (this.damage <= 0)
                {
                    destroyMe();
                }
            } else
            {
                destroyMe();
            }
        }
        else if(tag == "end_of_weapon")
        {
            // Bullets on the 4 second timer ignore this boundary and keep flying until the timer
            // expires or they hit something.
            if (!destroyOnDelay)
            {
                destroyMe();
            }
        }
    }

    public void destroyMe()
    {
        Destroy(gameObject);
    }
}
