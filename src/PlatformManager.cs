/*
 * Singleton that builds the main game's chain of background segments. Start places the first
 * segment, and each showMoreBackground call from a segment's trigger instantiates another at the
 * previous segment's nextPoint. savedBgs holds two live segments, and adding a third destroys the
 * oldest. Campaign mode draws segments from the stage's platformIndexes list; other modes draw
 * from all prefabs.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {
    public static PlatformManager instance = null;

    private Transform _nextPoint;
    public GameObject[] platformBackgroundPrefabs;
    public GameObject[] savedBgs;
    public GameObject[] starterPlatformPrefabs;
    private int[] _bgList;

    private void Awake() {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
        // Marking the session as not a tutorial lets PlatformBackground.initEnemies spawn enemies.
        Config.isTutorial = false;
    }

    // Use this for initialization
    void Start() {
        GameObject firstPlatform;

        int starterLength = starterPlatformPrefabs.Length;
        if(Config.isCampaignMode()) {
            _bgList = GameManager.instance.getStageSetting().platformIndexes;
			Vector3 firstPlatformPosition = new Vector3 (-7.8f, -4.76f, 0);
			// Campaign starts with the stage's first listed prefab at a fixed position.
			firstPlatform = Instantiate (platformBackgroundPrefabs[_bgList[0]], firstPlatformPosition, Quaternion.identity);
        } else {
            // Rotates starter platforms by play count; e.g. play 7 with 3 starters uses starter 1.
            firstPlatform = Instantiate(starterPlatformPrefabs[Config.getNumOfPlay() % starterLength]);
        }

        savedBgs[0] = firstPlatform;
        // Flagged as first so its own Start spawns no enemies.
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
        int randomNumber;
        if(Config.isCampaignMode()) {
            // Picks a random entry of the stage list, which holds prefab indexes, so an index
            // listed twice is twice as likely.
            int randomNumberRange = Random.Range(0, _bgList.Length);
            randomNumber = _bgList[randomNumberRange];
        } else {
            randomNumber = Random.Range(0, platformBackgroundPrefabs.Length);
        }
        GameObject newPlatform = Instantiate(platformBackgroundPrefabs[randomNumber], _nextPoint.position, Quaternion.identity);
        PlatformBackground newBackground = newPlatform.GetComponent<PlatformBackground>();
        // Runs before the new segment's Start, so that segment spawns enemies.
        newBackground.showNotFirst();
        _nextPoint = newBackground.getNextPoint();

        // Two-slot window, so savedBgs needs at least two slots: the first added segment fills
        // slot 1, and each later one destroys slot 0 and shifts slot 1 into it.
        if (savedBgs[1] == null) {
            savedBgs[1] = newPlatform;
        } else {
            Destroy(savedBgs[0]);
            savedBgs[0] = savedBgs[1];
            savedBgs[1] = newPlatform;
        }
    }
}
