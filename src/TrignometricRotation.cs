/*
 * Swings the object's local rotation on each axis as a sine of time since level load, around the
 * angles it had at Start. Nothing moves if either vector is entirely zero. For example, a z limit
 * of 10 and a z frequency of 2 swing z by ±10 degrees every π seconds.
 */
using UnityEngine;

public class TrignometricRotation : MonoBehaviour
{
	private void Start()
	{
		this.startAngles = base.transform.localEulerAngles;
	}

	private void Update()
	{
		if (this.AngleLimit != Vector3.zero && this.RotationFrequency != Vector3.zero)
		{
			this.nowAngles.x = this.startAngles.x + Mathf.Sin(Time.timeSinceLevelLoad * this.RotationFrequency.x) * this.AngleLimit.x;
			this.nowAngles.y = this.startAngles.y + Mathf.Sin(Time.timeSinceLevelLoad * this.RotationFrequency.y) * this.AngleLimit.y;
			this.nowAngles.z = this.startAngles.z + Mathf.Sin(Time.timeSinceLevelLoad * this.RotationFrequency.z) * this.AngleLimit.z;
			base.transform.localEulerAngles = this.nowAngles;
		}
	}

	public Vector3 AngleLimit;

	public Vector3 RotationFrequency;

	private Vector3 nowAngles;

	private Vector3 startAngles;
}
