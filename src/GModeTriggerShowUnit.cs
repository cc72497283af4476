using UnityEngine;

public class GModeTriggerShowUnit : MonoBehaviour
{
  public GameObject   triggerTarget;
  public GameObject[] showObjects;
  public bool         hideSelf = true;

  void OnTriggerEnter2D (Collider2D collision)
  {
    if (collision.gameObject == triggerTarget)
    {
      foreach (var showObject in showObjects)
      {
        showObject.SetActive (true);
      }

      // Reports while still active, since the parent lookup skips an inactive object; then
      // deactivates so the trigger does not fire again.
      gameObject.GetComponentInParent<GModeTriggerShowController> ().RemoveUnit (this);
      gameObject.SetActive (false);
    }
  }
}
