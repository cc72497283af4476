/*
 * Triangulates a simple polygon by ear clipping and returns index triples into the input array,
 * ignoring z. Three points give one triangle, and fewer give an empty list. For more, it walks a
 * window of three consecutive remaining vertices v, u, w. It clips u when v-u-w turns clockwise or
 * is collinear and contains no other remaining vertex; otherwise it slides the window forward.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Triangulator {
    public static List<int> Triangulate(Vector3[] pointList) {
        List<int> indicesList = new List<int>();

        int n = pointList.Length;
        if (n == 3) {
            indicesList.Add(0);
            indicesList.Add(1);
            indicesList.Add(2);
        } else if (n > 3) {
            int nv = n;
            // removed marks clipped vertices, and nv counts the vertices still remaining.
            bool[] removed = new bool[n];

            int v = 0;
            int u = 1;
            int w = 2;

            // Caps the walk at 3n+1 steps. If the cap is reached, the list holds only the
            // triangles found so far.
            int count = n * 3;
            while (count >= 0) {
                count--;
                bool isEar = true;

                // point u, v, w is an ear ?
                // triangle v -> u, u -> w and w -> v is clock wise ?
                if (!IsClockwiseOrCollinear(pointList[v], pointList[u], pointList[w])) {
                    isEar = false;
                }

                // any body on the ear segment ?
                if (isEar) {
                    // Only remaining vertices are tested. A point exactly on an edge does not
                    // block the ear.
                    for (int i = 0; i < n; ++i) {
                        if (!removed[i] && i != v && i != u && i != w) {
                            if (IsPointInTriangle(pointList[v], pointList[u], pointList[w], pointList[i])) {
                                isEar = false;
                                break;
                            }
                        }
                    }
                }

                if (isEar) { // found an ear ! add triangle v,u,w
                    indicesList.Add(v);
                    indicesList.Add(u);
                    indicesList.Add(w);
                    // When three vertices remain, this triangle is the last one.
                    if (nv == 3) // done
                        break;
                    removed[u] = true;
                    --nv;
                    // v stays in place, and the loop below moves w on to the next remaining
                    // vertex.
                    u = w;
                } else { // try next point
                    v = u;
                    u = w;
                }
                // Advances w to the next index that has not been removed, wrapping around at n.
                for (int i = 0; i < n; ++i) {
                    ++w;
                    if (w >= n)
                        w = 0;
                    if (!removed[w])
                        break;
                }
            }
        }

        return indicesList;
    }

    /// <summary>
    /// p counts as inside when all three edge cross products are strictly positive or all strictly
    /// negative, so either winding works and points on an edge are excluded.
    /// </summary>
    public static bool IsPointInTriangle(Vector2 a, Vector2 b, Vector2 c, Vector2 p) {
        float ax = c.x - b.x; float ay = c.y - b.y;
        float bx = a.x - c.x; float by = a.y - c.y;
        float cx = b.x - a.x; float cy = b.y - a.y;
        float apx = p.x - a.x; float apy = p.y - a.y;
        float bpx = p.x - b.x; float bpy = p.y - b.y;
        float cpx = p.x - c.x; float cpy = p.y - c.y;

        float aCROSSbp = ax * bpy - ay * bpx;
        float cCROSSap = cx * apy - cy * apx;
        float bCROSScp = bx * cpy - by * cpx;

        return (aCROSSbp > 0.0f && cCROSSap > 0.0f && bCROSScp > 0.0f) ||
               (aCROSSbp < 0.0f && cCROSSap < 0.0f && bCROSScp < 0.0f);
    }

    public static bool IsClockwiseOrCollinear(Vector2 p1, Vector2 p2, Vector2 p3) {
        // This is the cross product of (p2-p1) and (p3-p1). For example, (0,0), (0,1), (1,0) gives
        // 0*0 - 1*1 = -1, which counts as clockwise.
        return (p2.x - p1.x) * (p3.y - p1.y) - (p2.y - p1.y) * (p3.x - p1.x) <= 0;
    }
}
