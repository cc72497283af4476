using UnityEngine;

public class WaterSpawn : MonoBehaviour
{
	[ContextMenu("Spawn")]
	private void Spawn()
	{
		// Num drops land uniformly inside the range box centred on this object, the same box
		// OnDrawGizmos draws.
		for (int i = 0; i < this.Num; i++)
		{
			GameObject water = UnityEngine.Object.Instantiate<GameObject>(this.waterPrefab);
			water.transform.position = new Vector2(UnityEngine.Random.Range(base.transform.position.x - this.range.x / 2f, base.transform.position.x + this.range.x / 2f), UnityEngine.Random.Range(base.transform.position.y - this.range.y / 2f, base.transform.position.y + this.range.y / 2f));
			water.transform.parent = base.transform;
		}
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
