using UnityEngine;

/// <summary>
/// The free-coin panel. instance is set when the panel first opens.
/// </summary>
public class FreeCoinUI : MonoBehaviour
{
    public static FreeCoinUI instance = null;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void ClickCloseMe()
    {
        gameObject.SetActive(false);
    }
}
