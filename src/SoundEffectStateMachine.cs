/*
 * On entering its Animator state, plays the 2D sound "Common:" plus m_SoundKey, unless the key is
 * empty.
 */
using UnityEngine;

public class SoundEffectStateMachine : StateMachineBehaviour
{
    public string m_SoundKey;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!string.IsNullOrEmpty(m_SoundKey))
        {
            EventTracker.PlaySound_2D("Common:" + m_SoundKey);
        }
    }
}
