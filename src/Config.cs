using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game-wide settings and the player's wallet. Values that outlive a run are kept in PlayerPrefs.
/// </summary>
public static class Config
{
    /// <summary>
    /// Set by the platform managers: true in the tutorial, where platforms get no enemies.
    /// </summary>
    public static bool isTutorial = false;

    /// <summary>
    /// The campaign stage chosen on the world screen, or -1 for the endless run.
    /// </summary>
    public static int campaignStage = -1;

    public static bool isCampaignMode()
    {
        return campaignStage >= 0;
    }

    public static int maxStageAvailable
    {
        get { return PlayerPrefs.GetInt("max_stage_available", 0); }
    }

    public static int getNumOfPlay()
    {
        return PlayerPrefs.GetInt("num_of_play", 0);
    }

    public static void setNumOfPlay(int val)
    {
        PlayerPrefs.SetInt("num_of_play", val);
    }

    public static bool isIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static int getVIP()
    {
        return PlayerPrefs.GetInt("vip", 0);
    }

    public static void setVIP(int val)
    {
        PlayerPrefs.SetInt("vip", val);
    }

    /// <summary>
    /// Every coin earned in a run is multiplied by this; 1 until a VIP pack raises it.
    /// </summary>
    public static int getCoinMultiple()
    {
        return PlayerPrefs.GetInt("coin_multiple", 1);
    }

    public static void setCoinMultiple(int val)
    {
        PlayerPrefs.SetInt("coin_multiple", val);
    }

    public static int getCoin()
    {
        return PlayerPrefs.GetInt("coin", 0);
    }

    public static void addCoin(int val)
    {
        PlayerPrefs.SetInt("coin", getCoin() + val);
    }

    public static void showInfoBox(string s)
    {
        TitleCanvasHandler.instance.showInfoBox(s);
    }

    public static void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
