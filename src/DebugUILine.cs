/*
 * An empty component that also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DebugUILine : MonoBehaviour
{

}
