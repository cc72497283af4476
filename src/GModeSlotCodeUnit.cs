/*
 * Runs one vertical reel of slot sprites that the player drags up or down and that settles on the
 * sprite nearest the centre. Drag deltas move all sprites together, and UpdateItems wraps a sprite
 * from one end of m_List to the other so the reel loops. On release, the sprite nearest y = 0
 * becomes m_CurrentFinish, Lerp glides the reel onto zero, and the controller is asked to check
 * all units. Once the reel rests on the slot at m_FinishIndex, the drag handlers return early and
 * the reel stays locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeSlotCodeUnit : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
  public SpriteRenderer[] m_Slots;
  public SpriteRenderer m_SpriteRight;
  public SpriteRenderer m_SpriteFault;
  public float m_Spacing = 2f;
  public float m_LerpSpeed = 2f;

  public int m_StartIndex;
  public int m_FinishIndex;

  /// <summary>
  /// Working copy of m_Slots kept in top-to-bottom order; UpdateItems rotates it, so its indices
  /// stop matching those of m_Slots.
  /// </summary>
  private List<SpriteRenderer> m_List;
  private SpriteRenderer m_Sprite;
  private float m_ItemRadius;
  private float m_BottomY;

  private SpriteRenderer m_CurrentFinish;

  private bool m_Dragging;

  public bool IsAtFinish
  {
    get { return !m_Dragging && m_CurrentFinish == m_Slots[m_FinishIndex]; }
  }

  void Awake ()
  {
    m_List = new List<SpriteRenderer> (m_Slots);

    int lastIndex = m_List.Count - 1;
    // Sprite height in pixels divided by 100 gives the slot height in local units.
    m_ItemRadius = m_List [0].sprite.rect.height / 100f;
    // Wrap threshold: with 5 slots, radius 1 and spacing 2, lastIndex is 4 and m_BottomY is 3 * 1
    // + 3 * 2 = 9.
    m_BottomY = (lastIndex - 1) * m_ItemRadius + (lastIndex - 1) * m_Spacing;

    UpdateItems ();

    m_CurrentFinish = m_Slots [m_StartIndex];

    if (m_SpriteRight != null)
    {
      m_SpriteRight.gameObject.SetActive (IsAtFinish);
    }

    if (m_SpriteFault != null)
    {
      m_SpriteFault.gameObject.SetActive (!IsAtFinish);
    }
  }

  public void OnBeginDrag (PointerEventData ev)
  {
    if (IsAtFinish)
    {
      return;
    }

    m_Dragging = true;

    StopAllCoroutines ();

    if (m_SpriteRight != null)
    {
      m_SpriteRight.gameObject.SetActive (false);
    }

    if (m_SpriteFault != null)
    {
      m_SpriteFault.gameObject.SetActive (false);
    }
  }

  public void OnDrag (PointerEventData ev)
  {
    if (IsAtFinish)
    {
      return;
    }

    // Only the vertical part of the pointer delta counts, clamped to ±10 so one fast flick cannot
    // jump the reel far in a single event.
    var moveSpeed = Mathf.Clamp (Vector2.Dot (Vector2.up, ev.delta), -10f, 10f);

    m_List.ForEach (slot => slot.transform.localPosition += Vector3.up * moveSpeed * Time.fixedDeltaTime);

    UpdateItems ();

    Haptics.Vibrate (1);
    EventTracker.PlaySound ("Common:roller");
  }

  public void OnEndDrag (PointerEventData ev)
  {
    if (IsAtFinish)
    {
      return;
    }

    // Item k of m_List sits at y0 - k * step, so this picks the item nearest zero: with step 3 and
    // y0 = 8, index starts at 2, starty is 2, endy - y0 is 1, and the smaller gap moves index to
    // 3.
    var index = (int)(m_List [0].transform.localPosition.y / (m_ItemRadius + m_Spacing));

    var starty = m_List [0].transform.localPosition.y - index * (m_ItemRadius + m_Spacing);
    var endy = (m_ItemRadius + m_Spacing) * (index + 1);

    if (endy - m_List [0].transform.localPosition.y < starty)
    {
      index++;
    }

    m_CurrentFinish = m_List [index];

    StartCoroutine (Lerp (index));

    m_Dragging = false;

    if (m_SpriteRight != null)
    {
      m_SpriteRight.gameObject.SetActive (IsAtFinish);
    }

    if (m_SpriteFault != null)
    {
      m_SpriteFault.gameObject.SetActive (!IsAtFinish);
    }

    GModeSlotCodeController.Instance.CheckAllUnitsSolved ();
  }

  IEnumerator Lerp (int index)
  {
    // Moves the reel toward zero from whichever side the chosen slot is on.
    var lerpVector = m_List [index].transform.localPosition.y > 0 ? Vector3.down : Vector3.up;

    yield return new WaitUntil (() =>
    {
      m_List.ForEach (slot => slot.transform.localPosition += lerpVector * m_LerpSpeed * Time.fixedDeltaTime);
      return Mathf.Abs (m_List [index].transform.localPosition.y) < 0.05f;
    });

    // The loop stops within 0.05 of zero; this shift puts the chosen slot exactly on zero and
    // keeps the others evenly spaced.
    var fixPos = m_List [index].transform.localPosition.y * Vector3.down;
    m_List.ForEach (slot => slot.transform.localPosition += fixPos);

    UpdateItems ();
  }

  void UpdateItems ()
  {
    // Moves at most one sprite per call: a top sprite past m_BottomY goes one step below the last,
    // and a bottom sprite past -m_BottomY goes one step above the first.
    if (m_List [0].transform.localPosition.y >= m_BottomY)
    {
      m_Sprite = m_List [0];
      m_List.RemoveAt (0);
      m_Sprite.transform.localPosition = m_List [m_List.Count - 1].transform.localPosition + Vector3.down * (m_ItemRadius + m_Spacing);
      m_List.Add (m_Sprite);
    }
    else if (m_List [m_List.Count - 1].transform.localPosition.y <= -m_BottomY)
    {
      m_Sprite = m_List [m_List.Count - 1];
      m_List.RemoveAt (m_List.Count - 1);
      m_Sprite.transform.localPosition = m_List [0].transform.localPosition + Vector3.up * (m_ItemRadius + m_Spacing);
      m_List.Insert (0, m_Sprite);
    }
  }

  void OnValidate ()
  {
    if (Application.isPlaying || m_Slots == null || m_Slots.Length == 0)
    {
      return;
    }
    m_StartIndex = Mathf.Clamp (m_StartIndex, 0, m_Slots.Length - 1);
    int length = m_Slots.Length;

    m_ItemRadius = m_Slots [0].sprite.rect.height / 100f;

    for (int i = 0; i < length; i++)
    {
      // Editor-only layout: the slot at m_StartIndex is placed at y = 0 and each later slot one
      // step lower, so a start of 1 puts slot 0 at +step and slot 2 at -step.
      var index = i - m_StartIndex;

      m_Slots [i].transform.localPosition = new Vector3 (0f, index * -m_ItemRadius + index * -m_Spacing, 0f);
    }
  }
}
