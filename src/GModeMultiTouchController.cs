/*
 * Completes once every listed unit has pushed its target close to its end point. Begin enables the
 * units and multi-touch input, and Finish turns multi-touch off again.
 */
using UnityEngine;

public class GModeMultiTouchController : GModeBase
{
	public GModeMultiTouchUnit[] units;

	private bool b_IsFinish = false;

	protected override void Awake()
	{
		base.Awake();

		base.enabled = false;

		// Units stay disabled until Begin, so they neither update nor receive pointer events
		// before the mode starts.
		foreach (GModeMultiTouchUnit unit in units)
		{
			unit.enabled = false;
		}
	}

	public override void Begin(System.Action<string> action)
	{
		base.Begin(action);

		foreach (GModeMultiTouchUnit unit in units)
		{
			unit.enabled = true;
		}

		Input.multiTouchEnabled = true;
	}

	public override void Finish(string key = "")
	{
		base.Finish(key);

		Input.multiTouchEnabled = false;
	}

	private void Update()
	{
		// An empty units array leaves this true and finishes on the first Update.
		b_IsFinish = true;

		foreach (GModeMultiTouchUnit unit in units)
		{
			if (!unit.IsClose())
			{
				b_IsFinish = false;
				break;
			}
		}

		if (b_IsFinish)
		{
			Finish();
		}
	}
}
