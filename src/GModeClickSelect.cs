/*
 * Finishes the mode with an empty result key when this object is clicked.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class GModeClickSelect : GModeBase, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData)
    {
        Finish("");
    }
}
