/*
 * Moves targetObj toward an offset position while this object is pressed and back toward where it
 * started when released. Once it comes within distanceClose of the end, it keeps heading there,
 * keeps the pressed sprite and ignores presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeMultiTouchUnit : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sprite spritePress;
    public Sprite spriteNormal;
	public Transform targetObj;
    public Vector3 positionAdd;
	public float moveSpeed = 10f;
	public float distanceClose = 2f;

    private SpriteRenderer spriteRenderer;
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 fromPos;
    private bool isPressed;
    private float lerpTime;

	public bool IsClose()
    {
        return Vector3.Distance(targetObj.position, endPos) < distanceClose;
    }

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Start runs only once the component is enabled, so both positions are taken where
        // targetObj is at Begin.
        fromPos = startPos = targetObj.position;
        endPos = targetObj.position + positionAdd;
    }

    private void Update()
    {
        if (isPressed || IsClose())
        {
            targetObj.position = Vector3.Lerp(fromPos, endPos, lerpTime);
        }
        else
        {
            targetObj.position = Vector3.Lerp(fromPos, startPos, lerpTime);
        }

        // Vibration and sound repeat every frame while the press is held before the target gets
        // close.
        if (isPressed && !IsClose())
        {
            Haptics.Vibrate(1);
            EventTracker.PlayOneShot("Common:stonedoor");
        }

        // Lerp clamps t to 1, so at moveSpeed 10 each move from fromPos takes 0.1 seconds.
        lerpTime += Time.deltaTime * moveSpeed;

        if (IsClose())
        {
            spriteRenderer.sprite = spritePress;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsClose())
        {
            return;
        }

        lerpTime = 0;
        // Restarting from the current position lets a press or release reverse the motion mid-move
        // without a jump.
        fromPos = targetObj.position;
        spriteRenderer.sprite = spritePress;
        isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;

        if (IsClose())
        {
            return;
        }

        spriteRenderer.sprite = spriteNormal;
        lerpTime = 0;
        fromPos = targetObj.position;
    }
}
