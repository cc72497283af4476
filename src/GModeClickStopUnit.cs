/*
 * A unit whose child Animation runs until the player releases the left mouse button. Release over
 * a UI element is ignored. On a release elsewhere it stops the animation and hands control to the
 * parent controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeClickStopUnit : MonoBehaviour
{
    public GameObject targetObject;
    public Transform targetPosition;
    public float thresholdDistance = 1;

    public bool IsAtTargetPosition()
    {
        // Vector2.Distance drops z, so only the x and y gap counts against thresholdDistance.
        return Vector2.Distance(targetObject.transform.position, targetPosition.position) <= thresholdDistance;
    }

    void Update()
    {
        if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if(Input.GetMouseButtonUp(0))
        {
            // Disabling the unit stops Update, so one release advances the controller only once.
            this.enabled = false;
            base.gameObject.GetComponentInChildren<Animation>().Stop();
            this.gameObject.GetComponentInParent<GModeClickStopController>().AdvanceToNextUnit();
        }
    }
}
