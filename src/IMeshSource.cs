/*
 * Contract exposing a shape, segments, a Unity mesh and a point-within-radius test; MeshShape and
 * MeshSegment are empty classes.
 */
using UnityEngine;

public interface IMeshSource
{
	MeshShape GetShape();

	MeshSegment[] GetSegments();

	Mesh GetMesh();

	bool Contains(Vector2 point, float radius);
}

public class MeshShape { }

public class MeshSegment { }
