/*
 * Plays the correct clip through SoundManager.instance, which must already exist.
 */
using UnityEngine;

public class TutorialSoundHelper : MonoBehaviour
{
    public void playCheckedSound()
    {
        SoundManager.instance.playCorrect();
    }
}
