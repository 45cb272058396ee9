using UnityEngine;

/// <summary>
/// Holds the state of a run and brings the bosses one after another.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public enum GameState { PLAYING, GAMEOVER }

    public GameObject[] bossPrefabs;
    public float nextBossDelay = 10f;
    public StageSetting[] stageSettings;

    private GameState _gameState = GameState.PLAYING;
    private int _bossIndex = 0;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        _gameState = GameState.PLAYING;
        bringBoss();
    }

    public GameState getGameState()
    {
        return _gameState;
    }

    public bool isPlayingGame()
    {
        return _gameState == GameState.PLAYING;
    }

    public int getBossIndex()
    {
        return _bossIndex;
    }

    public StageSetting getStageSetting()
    {
        return stageSettings[Config.campaignStage];
    }

    /// <summary>
    /// Bosses take turns in the order of bossPrefabs. The boss places itself ahead of the player in its Start.
    /// </summary>
    void bringBoss()
    {
        if (bossPrefabs.Length == 0 || !isPlayingGame())
            return;
        Instantiate(bossPrefabs[_bossIndex % bossPrefabs.Length]);
        SoundManager.instance.playBossMusic();
    }

    public void dieBoss()
    {
        _bossIndex++;
        MyGamePlayService.reportArchivement(_bossIndex);
        SoundManager.instance.playBackgroundMusic();
        Invoke("bringBoss", nextBossDelay);
    }

    /// <summary>
    /// Runs once: later calls, such as the dead line after life ran out, change nothing.
    /// </summary>
    public void endGame()
    {
        if (_gameState == GameState.GAMEOVER)
            return;
        _gameState = GameState.GAMEOVER;
        Player.instance.showDead();
        MyGamePlayService.reportScore(ScoreManager.instance.score);
        Config.setNumOfPlay(Config.getNumOfPlay() + 1);
    }
}
