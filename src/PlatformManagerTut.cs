/*
 * Tutorial counterpart of the main platform manager: the first segment is already assigned in
 * savedBgs[0] rather than instantiated. Each showMoreBackground call adds a randomly chosen prefab
 * at the current nextPoint and keeps only two segments alive.
 */
using UnityEngine;

public class PlatformManagerTut : MonoBehaviour {
    public static PlatformManagerTut instance = null;

    private Transform _nextPoint;
    public GameObject[] platformBackgroundPrefabs;
    public GameObject[] savedBgs;

    private void Awake() {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
        // Setting the tutorial flag makes PlatformBackground.initEnemies spawn no enemies in this
        // scene.
        Config.isTutorial = true;
    }

    // Use this for initialization
    void Start() {
        savedBgs[0].GetComponent<PlatformBackground>().showIsFirst();
        _nextPoint = savedBgs[0].GetComponent<PlatformBackground>().getNextPoint();
    }

    // Update is called once per frame
    void Update() {

    }

    public void showMoreBackground() {
        _initAPlatformBackground();
    }

    void _initAPlatformBackground() {
        // Uniform pick over all tutorial prefabs.
        int randomNumber = Random.Range(0, platformBackgroundPrefabs.Length);
        GameObject newPlatform = Instantiate(platformBackgroundPrefabs[randomNumber], _nextPoint.position, Quaternion.identity);
        PlatformBackground newBackground = newPlatform.GetComponent<PlatformBackground>();
        newBackground.showNotFirst();
        _nextPoint = newBackground.getNextPoint();

        // Same two-slot window as the main manager: the oldest segment is destroyed when a third
        // appears.
        if (savedBgs[1] == null) {
            savedBgs[1] = newPlatform;
        } else {
            Destroy(savedBgs[0]);
            savedBgs[0] = savedBgs[1];
            savedBgs[1] = newPlatform;
        }
    }
}
