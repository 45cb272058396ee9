using UnityEngine;

/// <summary>
/// Leads the tutorial step by step. A TutorialCheckPoint freezes time where a step is taught; doing what the
/// step asks lets time run again.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance = null;

    private int _currentStep = 1;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Counts only while the tutorial is frozen waiting on that step.
    /// </summary>
    public void fireFinishStep(int step)
    {
        if (step != _currentStep || Time.timeScale != 0f)
            return;
        Time.timeScale = 1f;
        SoundManager.instance.playCorrect();
        _currentStep++;
    }
}
