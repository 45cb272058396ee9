using UnityEngine;

/// <summary>
/// The game screen's canvas: hides the on-screen controller while skill 2 plays by itself.
/// </summary>
public class GameCanvasHandler : MonoBehaviour
{
    public static GameCanvasHandler instance = null;

    public GameObject controller;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void hideController()
    {
        controller.SetActive(false);
    }

    public void showController()
    {
        controller.SetActive(true);
    }
}
