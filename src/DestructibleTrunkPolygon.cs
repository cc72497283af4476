/*
 * Converts between float vectors and FixedPoint coordinates scaled by 100000. It also simplifies a
 * point path with a Douglas-Peucker recursion and then splits the path into open shapes.
 * BuildPolygons marks interior points that lie close to a chord, keeps the rest, and records which
 * side of the bounds each kept point sits on. A new shape starts wherever two consecutive kept
 * points share a bounds side. BoundsMin, BoundsMax and Tolerance are shared static state that must
 * be set before BuildPolygons runs; while Tolerance is zero, no simplification happens.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PointConversions {
    /// <summary>
    /// One unit becomes 100000 fixed units, so (1.5, -0.25) converts to (150000, -25000).
    /// </summary>
    public static float FixedScale = 100000f;

    /// <summary>
    /// Stores a unit normal and an offset, so that NormalX*x + NormalY*y + Offset gives the signed
    /// distance from the line.
    /// </summary>
    public struct Line {
        public float NormalX;
        public float NormalY;
        public float Offset;
        public float angle;

        /// <summary>
        /// The two points must differ, because their distance is used as a divisor. This
        /// constructor leaves angle at 0.
        /// </summary>
        public Line(FixedPoint from, FixedPoint to) {
            FixedPoint e = new FixedPoint() { x = to.x - from.x, y = to.y - from.y }; // Vector from start to end
            float len = Mathf.Sqrt(e.x * e.x + e.y * e.y);
            NormalX = -e.y / len; // Normal
            NormalY = e.x / len; // Normal
            // The offset is chosen so that the start point evaluates to zero.
            Offset = -(NormalX * from.x + NormalY * from.y); // Line equation
            angle = 0;
        }

        public Line(Vector2 from, Vector2 to) {
            Vector2 e = to - from; // Vector from start to end
            float len = e.magnitude;
            NormalX = -e.y / len; // Normal
            NormalY = e.x / len; // Normal
            Offset = -(NormalX * from.x + NormalY * from.y); // Line equation
            // -NormalX and NormalY are the direction's y and x, so this gives the direction from
            // the start to the end in degrees. For example, (0,0) to (0,1) gives 90.
            angle = 57.29578f * Mathf.Atan2(-NormalX, NormalY);
        }

        public float DistanceTo(FixedPoint p) {
            // Because the normal has unit length, this is the true distance, in whatever units the
            // point uses.
            return Mathf.Abs(NormalX * p.x + NormalY * p.y + Offset);
        }

        public float DistanceTo(Vector2 p) {
            return Mathf.Abs(NormalX * p.x + NormalY * p.y + Offset);
        }
    }

    public static FixedPoint ToFixed(this Vector2 v) {
        // The cast to long truncates toward zero, so 0.000019 becomes 1.
        return new FixedPoint() { x = (long)(v.x * FixedScale), y = (long)(v.y * FixedScale) };
    }

    public static FixedPoint ToFixed(this Vector3 v) {
        return new FixedPoint() { x = (long)(v.x * FixedScale), y = (long)(v.y * FixedScale) };
    }

    public static Vector3 ToVector3(this Vector2 v) {
        return new Vector3() { x = v.x, y = v.y, z = 0 };
    }

    public static Vector2 ToVector2(this FixedPoint p) {
        return new Vector2() { x = p.x / FixedScale, y = p.y / FixedScale };
    }

    public static Vector3 ToVector3(this FixedPoint p) {
        return new Vector3() { x = p.x / FixedScale, y = p.y / FixedScale, z = 0 };
    }

    /// <summary>
    /// This is the z component of the 3D cross product. It is positive when b lies counterclockwise
    /// from a.
    /// </summary>
    public static float Cross(Vector2 a, Vector2 b) {
        return a.x * b.y - a.y * b.x;
    }

    /// <summary>
    /// Rotates p by 90 degrees counterclockwise and multiplies it by newLength. The result has
    /// length newLength only when p is a unit vector.
    /// </summary>
    public static Vector2 Perpendicular(Vector2 p, float newLength) {
        return new Vector2() { x = -p.y * newLength, y = p.x * newLength };
    }
}

public static class PathSimplifier {
    /// <summary>
    /// These bounds are read by GetEdgeFlags and IsInside.
    /// </summary>
    public static FixedPoint BoundsMin;
    public static FixedPoint BoundsMax;

    /// <summary>
    /// Bits are 1 for min x, 2 for max x, 4 for min y and 8 for max y, using exact equality. A
    /// corner gets two bits, so (BoundsMin.x, BoundsMax.y) gives 9.
    /// </summary>
    public static int GetEdgeFlags(FixedPoint v) {
        int flags = 0;
        if (v.x == BoundsMin.x)
            flags |= 1;
        if (v.x == BoundsMax.x)
            flags |= 2;
        if (v.y == BoundsMin.y)
            flags |= 4;
        if (v.y == BoundsMax.y)
            flags |= 8;
        return flags;
    }

    /// <summary>
    /// The point must be strictly more than Tolerance away from all four sides.
    /// </summary>
    public static bool IsInside(FixedPoint v) {
        return v.x - BoundsMin.x > Tolerance && v.y - BoundsMin.y > Tolerance && BoundsMax.x - v.x > Tolerance && BoundsMax.y - v.y > Tolerance;
    }

    /// <summary>
    /// Finds the interior point farthest from the chord f-l. If it is farther than Tolerance, the
    /// range is split there and both halves are processed; otherwise every interior point not near
    /// the bounds is marked. The marks and markCount accumulate across all calls.
    /// </summary>
    public static void SimplifyRecursive(List<FixedPoint> v, int[] mark, int f, int l, ref int markCount) {
        // With no interior point there is nothing to test. Endpoints are never marked, so
        // BuildPolygons always keeps at least two points.
        if (l - f >= 2) {
            int f1 = f + 1;
            int l1 = l - 1;

            int index = 0;
            float maxDistance = 0;
            PointConversions.Line line = new PointConversions.Line(v[f], v[l]);

            for (int i = f1; i <= l1; ++i) {
                float d = line.DistanceTo(v[i]);
                if (d > maxDistance) {
                    index = i;
                    maxDistance = d;
                }
            }

            if (maxDistance > Tolerance) {
                SimplifyRecursive(v, mark, f, index, ref markCount);
                SimplifyRecursive(v, mark, index, l, ref markCount);
            } else {
                for (int i = f1; i <= l1; ++i) {
                    if (IsInside(v[i])) {
                        mark[i] = 1;
                        ++markCount;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends the open shapes to shapeList and returns the kept points, or returns null when there
    /// are fewer than two points.
    /// </summary>
    public static FixedPoint[] BuildPolygons(List<FixedPoint> polygon, List<List<Vector2>> shapeList) {
        int count = polygon.Count;

        // DouglasPeucker
        if (count >= 2) {
            int[] dropped = new int[count];
            int markCount = 0;

            if (Tolerance > 0)
                SimplifyRecursive(polygon, dropped, 0, count - 1, ref markCount);

            // markCount gives the exact number of surviving points.
            FixedPoint[] keptPoints = new FixedPoint[count - markCount];
            List<Vector2> shape = new List<Vector2>();
            int[] edgeFlags = new int[keptPoints.Length]; // flags
            int kept = 0;

            for (int i = 0; i < count; i++) {
                if (dropped[i] == 1)
                    continue;
                keptPoints[kept] = polygon[i];
                edgeFlags[kept] = GetEdgeFlags(polygon[i]);
                kept++;
            }

            // Runs one step past the end so that index 0 is visited again after the last point.
            // Example: with flags [1,0,0,1], step 0 starts fresh at p0, steps 1 to 3 add p1 to p3,
            // and step 4 closes [p0..p3]. The leftover single point is then discarded, so the edge
            // p3 to p0 along the bound is omitted.
            for (int i = 0; i <= edgeFlags.Length; ++i) {
                int index = i % edgeFlags.Length;
                int prevFlags = edgeFlags[(i - 1 + edgeFlags.Length) % edgeFlags.Length], curFlags = edgeFlags[index], sharedFlags = curFlags & prevFlags;
                // An edge whose two ends lie on the same bounds side ends the current shape, and
                // that edge itself is not included.
                if (curFlags != 0 && sharedFlags != 0) {
                    if (shape.Count > 1) {
                        shapeList.Add(shape);
                        shape = new List<Vector2>();
                    } else {
                        // A shape with only one point is dropped instead of being added.
                        shape.Clear();
                    }
                }
                shape.Add(keptPoints[index].ToVector2());
            }

            if (shape.Count > 1) {
                shapeList.Add(shape);
            }

            return keptPoints;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Measured in fixed units.
    /// </summary>
    public static long Tolerance = (long)(0 * PointConversions.FixedScale);
}
