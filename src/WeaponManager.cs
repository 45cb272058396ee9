using UnityEngine;

/// <summary>
/// The levels of the sword, shuriken and skills and the number of shurikens owned, kept in PlayerPrefs.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public static WeaponManager instance = null;

    /// <summary>
    /// The coins that buy the next level: upgradePrices[2] takes a weapon from level 2 to 3. Its length is the
    /// highest level.
    /// </summary>
    public static int[] upgradePrices = new int[] { 100, 200, 300, 400, 500, 700, 900, 1100, 1300, 1500, 2000, 2500, 3000, 3500, 4000, 5000, 6000, 7000, 8000, 10000 };

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public int getSwordLevel()
    {
        return PlayerPrefs.GetInt("sword_level", 0);
    }

    public int getShurikenLevel()
    {
        return PlayerPrefs.GetInt("shuriken_level", 0);
    }

    public void setShurikenLevel(int val)
    {
        PlayerPrefs.SetInt("shuriken_level", val);
    }

    public int getSkill1Level()
    {
        return PlayerPrefs.GetInt("skill1_level", 0);
    }

    public int getSkill2Level()
    {
        return PlayerPrefs.GetInt("skill2_level", 0);
    }

    public int getNumberOfShuriken()
    {
        return PlayerPrefs.GetInt("number_of_shuriken", 100);
    }

    public void addNumberOfShuriken(int val)
    {
        PlayerPrefs.SetInt("number_of_shuriken", getNumberOfShuriken() + val);
    }

    /// <summary>
    /// The damage of a melee hit: the sword, or the skill 2 spin touching a boss. Other weapons carry their own
    /// damage.
    /// </summary>
    public int getPowerByTag(string tag)
    {
        if (tag == "ninja_weapon_sword")
            return 10 + 5 * getSwordLevel();
        if (tag == "ninja_weapon_skill2")
            return 20 + 5 * getSkill2Level();
        return 0;
    }

    /// <summary>
    /// How long skill 2 lasts, in seconds.
    /// </summary>
    public float getSkill2TimerCurrent()
    {
        return 5f + 0.5f * getSkill2Level();
    }

    /// <summary>
    /// How many weapons have a next level that the wallet can pay for, from 0 to 4.
    /// </summary>
    public int countCanUpgrade()
    {
        int res = 0;
        int coin = Config.getCoin();
        int[] levels = new int[] { getSwordLevel(), getShurikenLevel(), getSkill1Level(), getSkill2Level() };
        foreach (int level in levels) {
            if (level < upgradePrices.Length && coin >= upgradePrices[level])
                res++;
        }
        return res;
    }
}
