using UnityEngine;

/// <summary>
/// Puts enemies on the platforms. Each enemy is a child of its platform, so it goes when the platform goes.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance = null;

    public GameObject[] enemyPrefabs;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void initEnemy(Vector3 position, GameObject platform)
    {
        int randomNumber = Random.Range(0, enemyPrefabs.Length);
        Instantiate(enemyPrefabs[randomNumber], position, Quaternion.identity, platform.transform);
    }
}
