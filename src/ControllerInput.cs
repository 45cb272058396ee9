using UnityEngine;

/// <summary>
/// The on-screen controller. Its attack buttons show only for the attacks the Player allows.
/// </summary>
public class ControllerInput : MonoBehaviour
{
    public static ControllerInput instance = null;

    public GameObject meleeButton;
    public GameObject rangeButton;
    public GameObject skill1Button;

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
    /// Skill 1 is a ranged attack, so it follows allowRangeAttack as Player.SkillAttack1 does.
    /// </summary>
    public void initController()
    {
        meleeButton.SetActive(Player.instance.allowMeleeAttack);
        rangeButton.SetActive(Player.instance.allowRangeAttack);
        skill1Button.SetActive(Player.instance.allowRangeAttack);
    }
}
