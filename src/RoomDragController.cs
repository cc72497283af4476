/*
 * Pans the main camera sideways while the player drags and pauses RoomSceneManager's idle camera
 * motion for the drag. It stays off until the player's level index passes the mode limit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RoomDragController : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
    public float dragSpeed = 1f;
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        // IsDrag is set before the transition check, so the flag tracks the drag even while a
        // transition is running.
        RoomSceneManager.GetInstance().IsDrag = true;
        if (RoomSceneManager.GetInstance().IsTransitioning())
        {
            return;
        }
        if (RoomSceneManager.GetState() == RoomSceneManager.CameraState.None)
        {
            RoomSceneManager.GetInstance().SetIdleMotion(false);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (RoomSceneManager.GetInstance().IsTransitioning())
        {
            return;
        }
        float delta = Vector2.Dot(eventData.delta, Vector2.right);
        // Only horizontal pointer movement counts; the camera moves against the drag, scaled by
        // frame time and dragSpeed, then is clamped to the allowed range.
        Camera.main.transform.Translate(-Vector3.right * delta * Time.deltaTime * this.dragSpeed);
        Camera.main.transform.position = RoomSceneManager.GetInstance().ClampCameraPosition(Camera.main.transform.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RoomSceneManager.GetInstance().IsDrag = false;
        if (RoomSceneManager.GetInstance().IsTransitioning())
        {
            return;
        }
        if (RoomSceneManager.GetState() == RoomSceneManager.CameraState.None)
        {
            RoomSceneManager.GetInstance().SetIdleMotion(true);
        }
    }
    
    private void OnEnable()
    {
        if (SaveData.GetLevelIndex() <= RoomSceneManager.GetModeLimit())
        {
            base.enabled = false;
        }
    }
}
