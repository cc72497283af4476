/*
 * Lets an animation event call a method, chosen by name, on the Target component; Init Target
 * swaps Target for the TargetType component on Target's object.
 */
using UnityEngine;

public class AnimationEventInvoke : MonoBehaviour
{
    public MonoBehaviour Target;
    public string TargetType;

    public void InvokeTargetMethod(string name)
    {
        Target.Invoke(name, 0);
    }

    [ContextMenu("Init Target")]
    void InitTarget()
    {
        Target = Target.gameObject.GetComponent(TargetType) as MonoBehaviour;
    }
}
