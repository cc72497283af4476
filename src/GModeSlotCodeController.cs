/*
 * Coordinates a set of slot-code units and finishes when every unit reports it is at its finish.
 * The last instance to run Awake becomes the static Instance. The component starts disabled, and
 * disabling it also disables all units. Begin enables the units and checks right away, so an
 * already-solved set finishes at once.
 */
using System;
using UnityEngine;

public class GModeSlotCodeController : GModeBase
{
	public static GModeSlotCodeController Instance
	{
		get
		{
			return GModeSlotCodeController.S_Instance;
		}
		private set
		{
			GModeSlotCodeController.S_Instance = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		GModeSlotCodeController.Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		base.enabled = false;
	}

	private void OnDisable()
	{
		foreach (GModeSlotCodeUnit unit in this.m_Units)
		{
			unit.enabled = false;
		}
	}

	public override void Begin(Action<string> _fCallback)
	{
		base.Begin(_fCallback);
		foreach (GModeSlotCodeUnit unit in this.m_Units)
		{
			unit.enabled = true;
		}
		this.CheckAllUnitsSolved();
	}

	public void CheckAllUnitsSolved()
	{
		// An empty unit array counts as solved, so Finish runs immediately.
		bool allSolved = true;
		foreach (GModeSlotCodeUnit unit in this.m_Units)
		{
			if (!unit.IsAtFinish)
			{
				allSolved = false;
				break;
			}
		}
		if (allSolved)
		{
			Haptics.Vibrate(2);
			this.Finish("");
		}
	}

	[ContextMenu("Test Begin")]
	private void TestBegin()
	{
		this.Begin(null);
	}

	private static GModeSlotCodeController S_Instance;

	public GModeSlotCodeUnit[] m_Units;
}
