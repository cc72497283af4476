/*
 * On each gizmo draw, copies the SpriteRenderer's size onto the BoxCollider2D on the same object
 * when both exist.
 */
using UnityEngine;
public class SpriteRAutoCollider : MonoBehaviour
{
    void OnDrawGizmos()
    {
        var sprR = GetComponent<SpriteRenderer>();
        var col2D = GetComponent<BoxCollider2D>();
        if (sprR == null || col2D == null)
        {
            return;
        }
        col2D.size = sprR.size;
    }
}
