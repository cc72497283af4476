/*
 * Swings an arrow back and forth and, when the pointer is released, launches a projectile in the
 * arrow's current direction and then finishes the mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeTimeShot : GModeBase, IPointerUpHandler, IPointerDownHandler
{
  public Rigidbody2D shotObj;
  public GameObject  shotArrow;

  public float shotSpeed = 10f;
  public float torqueForce = 10f;

  [Header ("Animation")]
  [Range (0, 90)]
  public int   maxAngle = 45;
  public float duration = 1f;

  private Animation arrowAnimation;
  private BoxCollider2D boxCollider2D;

  protected override void Awake ()
  {
    base.Awake ();

    // Gives the object a 50 by 50 trigger area that pointer raycasts can hit; being a trigger, it
    // does not collide with other bodies.
    boxCollider2D               = gameObject.AddComponent<BoxCollider2D> ();
    boxCollider2D.size          = Vector2.one * 50;
    boxCollider2D.isTrigger     = true;
    
    arrowAnimation        = shotArrow.AddComponent<Animation> ();
    // The curve runs maxAngle, -maxAngle, maxAngle over duration with flat tangents, and
    // WrapMode.Loop repeats it as a steady swing about z.
    var animationCurve    = new AnimationCurve ();
    animationCurve.AddKey (new Keyframe (0, maxAngle, 0, 0));
    animationCurve.AddKey (new Keyframe (duration / 2, -maxAngle, 0, 0));
    animationCurve.AddKey (new Keyframe (duration, maxAngle, 0, 0));

    var clip = new AnimationClip {
                                   name = shotArrow.name, legacy = true, wrapMode = WrapMode.Loop
                                 };

    clip.SetCurve ("", typeof (Transform), "localEulerAngles.z", animationCurve);

    arrowAnimation.AddClip (clip, clip.name);
    arrowAnimation.Play (clip.name);

    if (shotObj != null)
    {
      // Holds the projectile still until Shot hands it back to the physics engine.
      shotObj.GetComponent<Rigidbody2D> ().isKinematic = true;
    }
  }

  void Shot ()
  {
    arrowAnimation.Stop ();
    shotObj.isKinematic = false;
    // The arrow's local up axis at release sets the launch direction.
    shotObj.velocity = shotArrow.transform.up * shotSpeed;
    shotObj.AddTorque (torqueForce);
    Finish ("");
  }

  public void OnPointerUp (PointerEventData eventData)
  {
    Shot ();
  }

  /// <summary>
  /// Left empty but needed: Unity sends pointer-up only to an object that handled the pointer-down.
  /// </summary>
  public void OnPointerDown (PointerEventData eventData)
  {
  }
}
