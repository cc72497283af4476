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

      // Deactivates before reporting so the trigger does not fire again; the parent controller
      // must exist or the lookup returns null.
      gameObject.SetActive (false);
      gameObject.GetComponentInParent<GModeTriggerShowController> ().RemoveUnit (this);
    }
  }
}
