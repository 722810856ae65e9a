/*
 * Plays the robot's extend or contract sound through the app-wide sound player when called.
 */
using UnityEngine;

public class RobotSounds : MonoBehaviour
{
    public void PlayShow()
    {
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.RobotExtend);
    }

    public void PlayHide()
    {
        App._Instance.m_Sounds.PlayOneShot(CustomSoundType.RobotContract);
    }
}
