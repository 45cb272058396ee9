using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title screen's message box: a question with yes and no, or a message with one OK button.
/// </summary>
public class ConfirmBoxUI : MonoBehaviour
{
    public enum YesAction { NONE, QUITBOX }
    public enum BoxType { YESNO, OK }

    public Text txtInfo;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject okButton;

    private YesAction _yesAction = YesAction.NONE;

    public void setYesAction(YesAction action)
    {
        _yesAction = action;
    }

    public void updateBoxType(BoxType type)
    {
        yesButton.SetActive(type == BoxType.YESNO);
        noButton.SetActive(type == BoxType.YESNO);
        okButton.SetActive(type == BoxType.OK);
    }

    public void setInfo(string info)
    {
        txtInfo.text = info;
    }

    public void ClickYes()
    {
        SoundManager.instance.playTouch();
        if (_yesAction == YesAction.QUITBOX) {
            Application.Quit();
        }
    }

    /// <summary>
    /// The no and OK buttons close the box, and its banner with it, as the back key does.
    /// </summary>
    public void ClickNo()
    {
        SoundManager.instance.playTouch();
        gameObject.SetActive(false);
        AdmobAds.instance.hideBanner();
    }
}
