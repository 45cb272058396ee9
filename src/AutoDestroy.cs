/*
 * Schedules destruction of its own game object destroyAfterTime seconds after Awake.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    public float destroyAfterTime = 3.0f;

	void Awake () {
        Destroy(gameObject, destroyAfterTime);
	}
	
}
