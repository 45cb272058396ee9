/*
 * World-select screen that shows one world panel at a time, with its title, navigation buttons and
 * background. It opens on the world that holds the highest available stage, at six stages per
 * world. Every switch goes through _activateWorld, which also stores the shown world in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageCanvasHandler : MonoBehaviour {
    public GameObject[] worlds;
    public GameObject preButton;
    public GameObject nextButton;
    public Text titleInfo;
    public Image backgroundImg;

    /// <summary>
    /// Zero-based index of the shown world; _maxWorld is the number of panels.
    /// </summary>
    private int _currentWorld;
    private int _maxWorld;
    public int lastActivatedWorld {
        get {
            return PlayerPrefs.GetInt("last_activated_world", 0);
        }

        set {
            PlayerPrefs.SetInt("last_activated_world", value);
        }
    }

    public int maxBackground = 4;


    private void Start() {
        // Must be set before _activateWorld, whose loop runs up to _maxWorld.
        _maxWorld = worlds.Length;
        // Six stages per world: maxStageAvailable 13 gives 13 / 6 = 2.17, floored to world 2 and
        // titled "WORLD #3".
        _currentWorld = Mathf.FloorToInt(Config.maxStageAvailable / 6f);
        _updateNaviButton();
        _activateWorld(_currentWorld);
    }

    private void _activateWorld(int val) {
        for (int i = 0; i < _maxWorld; i++) {
            if (i == val) {
                worlds[i].SetActive(true);
            } else {
                worlds[i].SetActive(false);
            }
        }

        // The title is one-based; "D1" gives at least one digit.
        titleInfo.text = "WORLD #" + (val+1).ToString("D1");
        lastActivatedWorld = val;
        _updateNaviButton();
        _updateBackground();
    }

    private void _updateBackground() {
        // Backgrounds repeat every maxBackground worlds: world 5 with 4 backgrounds loads the
        // Resources path "bg/bg1".
        int numBackground = _currentWorld % maxBackground;
        string bgName = "bg/bg" + numBackground.ToString();
        Sprite bgSprite = Resources.Load(bgName, typeof(Sprite)) as Sprite;

        backgroundImg.sprite = bgSprite;
    }

    /// <summary>
    /// Hides Previous on the first world and Next on the last; the first check wins, so with a
    /// single world only Next shows.
    /// </summary>
    private void _updateNaviButton() {
        if (_currentWorld == 0) {
            preButton.SetActive(false);
            nextButton.SetActive(true);
        }
        else if (_currentWorld == _maxWorld - 1) {
            nextButton.SetActive(false);
            preButton.SetActive(true);
        }
        else {
            nextButton.SetActive(true);
            preButton.SetActive(true);
        }
    }

    public void ClickNextWorld() {
        SoundManager.instance.playTouch();
        // Going past the last world wraps back to world 0.
        _currentWorld = (_currentWorld + 1) % _maxWorld;
        _activateWorld(_currentWorld);
    }

    public void ClickPreviousWorld() {
        // Does not wrap backwards: at world 0 it does nothing, not even the sound.
        if (_currentWorld <= 0) return;
        SoundManager.instance.playTouch();
        _currentWorld--;
        _activateWorld(_currentWorld);
    }

    public void ClickBack() {
        SoundManager.instance.playTouch();
        Config.loadScene("Title");
    }
}
