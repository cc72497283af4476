using UnityEngine;

public interface IMeshSource
{
	g GetShape();

	fz[] GetSegments();

	Mesh GetMesh();

	/// <summary>
	/// Point counts as inside when within radius of the shape.
	/// </summary>
	bool Contains(Vector2 point, float radius);
}

public class g { }

public class fz { }
