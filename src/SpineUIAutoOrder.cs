/*
 * On start, sorts the MeshRenderer offsetOrder above its parent window's order, and does nothing
 * if either is missing.
 */
using UnityEngine;

public class SpineUIAutoOrder : MonoBehaviour {

    public int offsetOrder = 1;
    void Start()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if(mr == null)
        {
            return;
        }

        UIWindowBase ui = GetComponentInParent<UIWindowBase>();
        if(ui == null)
        {
            return;
        }

        mr.sortingOrder = ui.GetSortingOrder() + offsetOrder;
    }
}
