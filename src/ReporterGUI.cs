/*
 * Forwards each OnGUI call to doShow on the Reporter component found on the same GameObject in
 * Awake.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
    private Reporter reporter;
    void Awake () {
        reporter = gameObject.GetComponent<Reporter> ();
    }

    void OnGUI () {
        reporter.doShow();
    }


}
