using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's life, skill power and shurikens during a run, and the boss health bar.
/// </summary>
public class PowerManager : MonoBehaviour
{
    public static PowerManager instance = null;

    public int maxLife = 100;
    public int maxPower = 100;
    public Text txtLife;
    public Text txtPower;
    public Text txtShuriken;
    public Text txtBossHealth;
    /// <summary>
    /// The boss bar: shown while a boss lives, its x scale is the share of health left.
    /// </summary>
    public Transform bossHealthBar;

    public int life { get; private set; }
    public int power { get; private set; }

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
        life = maxLife;
        power = maxPower;
    }

    void Start()
    {
        _updateUI();
    }

    /// <summary>
    /// At zero life the run ends.
    /// </summary>
    public void decreaseLife(int val)
    {
        life -= val;
        if (life <= 0) {
            life = 0;
            GameManager.instance.endGame();
        }
        _updateUI();
    }

    /// <summary>
    /// Spends val power and returns true, or returns false and spends nothing when there is not enough.
    /// </summary>
    public bool decreasePower(int val)
    {
        if (power < val)
            return false;
        power -= val;
        _updateUI();
        return true;
    }

    /// <summary>
    /// The same rule as decreasePower, on WeaponManager's shuriken count.
    /// </summary>
    public bool decreaseShuriken(int val)
    {
        if (WeaponManager.instance.getNumberOfShuriken() < val)
            return false;
        WeaponManager.instance.addNumberOfShuriken(-val);
        _updateUI();
        return true;
    }

    public void setBossHealth(float percent, int health, int maxHealth)
    {
        bossHealthBar.gameObject.SetActive(health > 0);
        bossHealthBar.localScale = new Vector3(percent, 1, 1);
        txtBossHealth.text = health + "/" + maxHealth;
    }

    void _updateUI()
    {
        txtLife.text = life.ToString();
        txtPower.text = power.ToString();
        txtShuriken.text = WeaponManager.instance.getNumberOfShuriken().ToString();
    }
}
