using UnityEngine;

public class TutorialCheckPoint : MonoBehaviour {

    public int checkPointVal = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only Player-tagged colliders count. Checkpoint 1 freezes play through timeScale 0, and other
    /// values do nothing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            if(checkPointVal == 0)
            {
            }else if(checkPointVal == 1)
            {
                Time.timeScale = 0f; 
            }
        }
    }
}
