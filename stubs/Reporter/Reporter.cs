// Stand-in for the in-game log viewer (Reporter): doShow opens it; it draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public bool show;
    public void doShow() => show = true;
}
