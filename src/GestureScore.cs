/*
 * Rates a recognized gesture from three error values, each mapped linearly so that 0 scores 1 and
 * 50 or more scores 0, and orders results by that combined score alone.
 */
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
			float scoreOne = Mathf.Clamp01(1 - ErrorOne / 50);
			float scoreTwo = Mathf.Clamp01(1 - ErrorTwo / 50);
			float scoreThree = Mathf.Clamp01(1 - ErrorThree / 50);

			// Weighted 4:1:1, so scoreOne=0.8 with scoreTwo=scoreThree=1 gives about 0.87.
			return Mathf.Clamp01((4 * scoreOne + 1 * scoreTwo + 1 * scoreThree) / 6);
		}
	}

	public void Reset()
	{
		// Maximum errors clamp every partial score to 0, so a reset value scores 0, which nothing
		// can rank below.
		ErrorOne = ErrorTwo = ErrorThree = float.MaxValue;
	}

	public static GestureScore CreateWorst
	{
		get
		{
			var worst = new GestureScore();
			worst.Reset();
			return worst;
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

	/// <summary>
	/// One object serves all callers, so each use overwrites the same fields.
	/// </summary>
	private static RecognitionResult sharedInstance = new RecognitionResult();

	public static RecognitionResult SharedInstance
	{
		get
		{
			return sharedInstance;
		}
	}
	
}
