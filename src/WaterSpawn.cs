using UnityEngine;

public class WaterSpawn : MonoBehaviour
{
	[ContextMenu("Spawn")]
	private void Spawn()
	{
	}

	private void OnDrawGizmos()
	{
		// Shows the range area in the editor.
		Gizmos.DrawWireCube(base.transform.position, this.range);
	}

	public GameObject waterPrefab;

	public int Num = 100;

	public Vector2 range = new Vector2(4f, 3f);
}
