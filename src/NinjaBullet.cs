using UnityEngine;

/// <summary>
/// The player's projectile: darts, light balls, sword slashes and the dragon recall. Its damage doubles as
/// its hit points.
/// </summary>
public class NinjaBullet : MonoBehaviour
{
    Vector2 direction, initialVelocity;
    public float speed = 15f;
    public int damage = 5;

    public void initialize(Vector2 directionRef, Vector2 initVelocity)
    {
        direction = directionRef;
        initialVelocity = initVelocity;
        // A direction of -1 mirrors the sprite.
        transform.localScale = new Vector3(transform.localScale.x * direction.x, transform.localScale.y, transform.localScale.z);
    }

    void Update()
    {
        transform.Translate((direction + new Vector2(initialVelocity.x, 0)) * speed * Time.deltaTime, Space.World);
    }

    public int getDamage()
    {
        return damage;
    }

    /// <summary>
    /// What the projectile hit takes val of its damage; at 0 or less it is spent.
    /// </summary>
    public void decreaseDamage(int val)
    {
        damage -= val;
        if (damage <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "end_of_weapon")
        {
            Destroy(gameObject);
        }
    }
}
