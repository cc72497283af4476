/*
 * Finishes a drawing step when a recognised pattern comes in, and counts unrecognised results;
 * once three have been counted, the next result of any kind finishes the step and sends a "cheat"
 * signal. Finish also triggers a haptic pulse.
 */
using System;
using UnityEngine;

public class GModeDrawRecognizer : GModeBase
{
	public override bool IsComplete
	{
		get
		{
			return this.b_IsFinish;
		}
	}

	public override void Begin(Action<string> _fCallback)
	{
		base.Begin(_fCallback);
		this.failedAttempts = 0;
		this.b_IsFinish = false;
	}

	public override void Finish(string _key = "")
	{
		base.Finish(_key);
		Haptics.Vibrate(2);
	}

	public void OnRecognize(RecognitionResult _result)
	{
		// The count is checked before the result, so with three failures already counted even a
		// valid pattern takes this branch.
		if (this.failedAttempts >= 3)
		{
			this.b_IsFinish = true;
			this.Finish("");
			Debug.Log("Over Times");
			RenveVanHelper.SendSignalQuite("cheat", new object[0]);
		}
		else if (_result != RecognitionResult.SharedInstance)
		{
			this.b_IsFinish = true;
			this.Finish("");
			Debug.Log("Result: " + _result.Pattern.name);
		}
		else
		{
			this.failedAttempts++;
			Debug.Log("?");
		}
	}

	private bool b_IsFinish;

	private int failedAttempts;
}
