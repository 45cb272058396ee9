/*
 * When the player enters this trigger, it asks the active platform manager, preferring the main
 * one over the tutorial one, to add the next background segment, then destroys itself so it fires
 * once.
 */
using UnityEngine;

public class NeedMoreBackground : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other) {
        switch (other.gameObject.tag) {
            case "Player":
                if (PlatformManager.instance != null) {
                    PlatformManager.instance.showMoreBackground();
                } else if (PlatformManagerTut.instance != null) {
                    PlatformManagerTut.instance.showMoreBackground();
                }
                Destroy(gameObject);
                break;
        }
    }
}
