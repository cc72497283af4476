using UnityEngine;

public struct GestureScore
{
	public float ErrorOne;
	public float ErrorTwo;
	public float ErrorThree;
	public float Score
	{
		get
		{
			// An error of 0 scores 1, and 50 or more scores 0. For example, 10 gives 0.8.
			float f = Mathf.Clamp01(1 - ErrorOne / 50);
			float h = Mathf.Clamp01(1 - ErrorTwo / 50);
			float v = Mathf.Clamp01(1 - ErrorThree / 50);

			// Weighted 4:1:1, so f=0.8 with h=v=1 gives about 0.87.
			return Mathf.Clamp01((4 * f + 1 * h + 1 * v) / 6);
		}
	}

	public void Reset()
	{
		// MaxValue drives every term, and so Score, to 0.
		ErrorOne = ErrorTwo = ErrorThree = float.MaxValue;
	}

	public static GestureScore CreateWorst
	{
		get
		{
			var ret = new GestureScore();
			ret.Reset();
			return ret;
		}
	}

	public static bool operator >(GestureScore a, GestureScore b)
	{
		return a.Score > b.Score;
	}

	public static bool operator <(GestureScore a, GestureScore b)
	{
		return a.Score < b.Score;
	}

	public static bool operator >=(GestureScore a, GestureScore b)
	{
		return a.Score >= b.Score;
	}

	public static bool operator <=(GestureScore a, GestureScore b)
	{
		return a.Score <= b.Score;
	}
}

public class RecognitionResult
{
	public GestureRecognizer.GesturePattern Pattern;
	public GestureScore Score;
	public float Timestamp;

	private static RecognitionResult sharedInstance = new RecognitionResult();

	public static RecognitionResult SharedInstance
	{
		get
		{
			return sharedInstance;
		}
	}
	
}
