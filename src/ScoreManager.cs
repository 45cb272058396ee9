/*
 * Keeps the run's figures from the player's x. Each frame the score becomes the furthest whole
 * distance reached from where the player stood at Start, and the distance since the last kill
 * raises StatisticManager.runWithoutKill when it beats it. Start and Update read Player.instance,
 * so a player must exist by this component's Start. Coins go both into the run count and into
 * Config's wallet.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's figures: the distance run (the score), coins, kills, the hit combo and the attacks used.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance = null;

    public Text txtScore;
    public Text txtCoin;
    public Text txtHit;

    public int score { get; private set; }
    public int coin { get; private set; }
    public int hit { get; private set; }
    public int numOfKill { get; private set; }
    public int numOfSwordFire { get; private set; }
    public int numOfShurikenFire { get; private set; }
    public int numOfSkillAttack1 { get; private set; }

    private float _startX;
    private float _noKillStartX;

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
        _startX = Player.instance.getX();
        _noKillStartX = _startX;
        resetHit();
        txtScore.text = "0";
        txtCoin.text = "0";
    }

    void Update()
    {
        float x = Player.instance.getX();
        int distance = Mathf.FloorToInt(x - _startX);
        // The score only grows. A start x of 2.0 and an x of 7.6 give 5; walking back to x 4.0
        // gives 2 and leaves the score at 5.
        if (distance > score) {
            score = distance;
            txtScore.text = score.ToString();
        }

        // The distance since the last kill; only its best ever is kept.
        int noKillDistance = Mathf.FloorToInt(x - _noKillStartX);
        if (noKillDistance > StatisticManager.runWithoutKill) {
            StatisticManager.runWithoutKill = noKillDistance;
        }
    }

    public void showHit()
    {
        hit++;
        txtHit.gameObject.SetActive(true);
        txtHit.text = hit + " HIT";
    }

    public void resetHit()
    {
        hit = 0;
        txtHit.gameObject.SetActive(false);
    }

    public void increaseCoin(int val)
    {
        // Each coin is multiplied: val 3 with a multiple of 2 adds 6 here and 6 to the wallet.
        int coins = val * Config.getCoinMultiple();
        coin += coins;
        Config.addCoin(coins);
        txtCoin.text = coin.ToString();
        SoundManager.instance.playCoin();
    }

    public void increaseEnemy(int val)
    {
        numOfKill += val;
        // A kill restarts the no-kill distance from where the player stands now.
        _noKillStartX = Player.instance.getX();
    }

    public void increaseSwordFire()
    {
        numOfSwordFire++;
    }

    public void increaseShurikenFire()
    {
        numOfShurikenFire++;
    }

    public void increaseSkillAttack1()
    {
        numOfSkillAttack1++;
    }
}
