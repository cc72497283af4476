/*
 * Plays its audio on start, then spawns a water prefab at a random point inside the range box
 * around this object each interval. Each drop is destroyed after lifeTime. Stop silences the audio
 * and disables spawning.
 */
using System;
using UnityEngine;

public class WaterCreator : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<AudioSource>().Play();
	}

	private void Update()
	{
		// At most one drop spawns per frame, so a 0.01 s interval at 60 fps yields one drop per
		// frame. The minimum starting time makes the first frame spawn.
		if (this.lastCreatTime + this.creatInterval < Time.time)
		{
			GameObject water = UnityEngine.Object.Instantiate<GameObject>(this.Obj_Water);
			UnityEngine.Object.Destroy(water, this.lifeTime);
			water.transform.position = new Vector2(UnityEngine.Random.Range(base.transform.position.x - this.creatRange.x / 2f, base.transform.position.x + this.creatRange.x / 2f), UnityEngine.Random.Range(base.transform.position.y - this.creatRange.y / 2f, base.transform.position.y + this.creatRange.y / 2f));
			// The parent is set after the position, so the drop keeps its world position.
			water.transform.parent = base.transform;
			this.lastCreatTime = Time.time;
		}
	}

	private void Stop()
	{
		base.GetComponent<AudioSource>().Stop();
		base.GetComponent<WaterCreator>().enabled = false;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(base.transform.position, this.creatRange);
	}

	public GameObject Obj_Water;

	public float lifeTime = 3f;

	public float creatInterval = 0.01f;

	public Vector2 creatRange = new Vector2(0.01f, 0.01f);

	private float lastCreatTime = float.MinValue;
}
