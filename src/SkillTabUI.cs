/*
 * Shows only the sub-tab at _currentTab; ClickActivateSubTab stores the index so
 * refreshActivateTab can show the same one again later.
 */
using UnityEngine;

/// <summary>
/// The shop's skill tab, with one sub-tab per weapon.
/// </summary>
public class SkillTabUI : MonoBehaviour
{
    public static SkillTabUI instance = null;

    public GameObject[] subTabs;
    private int _currentTab = 0;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void ClickActivateSubTab(int index)
    {
        _currentTab = index;
        refreshActivateTab();
    }

    public void refreshActivateTab()
    {
        // An index outside subTabs hides every sub-tab.
        for (int i = 0; i < subTabs.Length; i++) {
            subTabs[i].SetActive(i == _currentTab);
        }
    }
}
