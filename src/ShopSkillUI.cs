using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop panel: a coin tab and a skill tab, and the wallet. instance is set when the panel first opens.
/// </summary>
public class ShopSkillUI : MonoBehaviour
{
    public static ShopSkillUI instance = null;

    /// <summary>
    /// The tab the panel opens on, chosen by the title screen's button.
    /// </summary>
    public static int customActivateTabIndex = 0;

    public GameObject[] tabs;
    public Text txtCoin;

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
        ClickActivateTab(customActivateTabIndex);
        updateGUI();
    }

    public void ClickActivateTab(int index)
    {
        for (int i = 0; i < tabs.Length; i++) {
            tabs[i].SetActive(i == index);
        }
    }

    public void updateCoinUI()
    {
        txtCoin.text = Config.getCoin().ToString();
    }

    public void updateGUI()
    {
        updateCoinUI();
    }
}
