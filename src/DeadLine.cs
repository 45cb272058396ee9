/*
 * Acts as a kill zone that follows the player's x every frame at a fixed height. When a collider
 * tagged Player touches it, it shows a big explosion and ends the game.
 */
using UnityEngine;

public class DeadLine : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        Vector3 newPos = new Vector3(Player.instance.transform.position.x, transform.position.y, 0);
        transform.position = newPos;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        string tag = other.gameObject.tag;
        if (tag == "Player")
        {
            EffectManager.instance.showExplosionEffectBig(Player.instance.gameObject.transform.position);
            GameManager.instance.endGame();
        }
    }
}
