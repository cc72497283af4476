/*
 * Turns a GesturePattern asset into UI line points: each stroke of normalized points becomes one
 * point pair per segment, plus an optional X cross at its end, rebuilt whenever the mesh is
 * populated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GestureRecognizer
{
	[System.Serializable]
	public class GestureLine
	{
		public bool closedLine;
		public List<Vector2> points = new List<Vector2>();
	}
	
	[System.Serializable]
	public class GestureData
	{
		public List<GestureLine> lines = new List<GestureLine>();

		public GestureLine LastLine => lines[lines.Count - 1];
	}

	[System.Serializable]
	[CreateAssetMenu(menuName = "GestureRecognizer/GesturePattern")]
	public class GesturePattern : ScriptableObject
	{
		public string id;
		public GestureData gesture;
		
		
		public bool useLinesOrder;
		public bool useLinesDirections;
	}
	
	public class GesturePatternDraw : UILineRenderer
	{
		public GesturePattern pattern;
		public float endingSize;

		void OnValidate()
		{
			relativeSize = true;
			endingSize = Mathf.Max(0, endingSize);

			LineList = true;

			SetAllDirty();
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			BuildPattern();

			base.OnPopulateMesh(vh);
		}

		public void BuildPattern()
		{
			if (pattern == null || pattern.gesture == null) return;

			var rect = rectTransform.rect;

			// Shifts the rect by half its size, so a centred pivot puts its corner at the origin:
			// x from -50..50 becomes 0..100.
			rect.center += rect.size / 2;

			List<Vector2> points = new List<Vector2>();

			for (int lineIndex = 0; lineIndex < pattern.gesture.lines.Count; lineIndex++)
			{
				var line = pattern.gesture.lines[lineIndex];
				var pts = line.points;

				// An open stroke of n points gives n-1 segments; a closed one gives n, the modulo
				// wrapping the last segment back to the first point.
				for (int i = 0; i < pts.Count - 1 + (line.closedLine ? 1 : 0); i++)
				{
					points.Add(pts[i]);
					points.Add(pts[(i + 1) % pts.Count]);
				}

				if(endingSize > 0)
				{
					// Cross arms are measured in rect units: a 0..100 rect, end (0.5,0.5) and
					// endingSize 5 give arms from (45,45) to (55,55), which are 0.45..0.55 as
					// fractions.
					var lastPoint = Rect.NormalizedToPoint(rect, pts.Last());

					points.Add(lastPoint + new Vector2(-1, -1) * endingSize);
					points.Add(lastPoint + new Vector2(1, 1) * endingSize);
					
					points.Add(lastPoint + new Vector2(-1, 1) * endingSize);
					points.Add(lastPoint + new Vector2(1, -1) * endingSize);

					// Back to fractions of the rect, as the line points above are (relativeSize).
					for (int i = points.Count - 4; i < points.Count; i++) points[i] = (points[i] - rect.position) / rect.size;
				}
			}
			
			Points = points.ToArray();
		}
	}
}
