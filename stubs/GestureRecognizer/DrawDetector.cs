// Stand-in for the gesture recognizer package's DrawDetector (built into the game's assembly, since
// it scores with the game's GestureScore and RecognitionResult). Strokes dragged over its rect
// become UILineRenderer children (points as fractions of the rect); a moment after the last stroke
// the drawing is taken in the rect's pixels (aspect-true), fitted into a unit square keeping its
// aspect and scored against each pattern, and OnRecognize is raised with the best result, or
// RecognitionResult.SharedInstance when none scores enough. The drawing stays until the next
// stroke begins a new one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GestureRecognizer
{
    [Serializable] public class ResultEvent : UnityEvent<RecognitionResult> { }

    public class DrawDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public List<GesturePattern> patterns = new List<GesturePattern>();
        [Range(0, 1)] public float scoreToAccept = 0.75f;
        public float recognizeDelay = 0.5f;
        public float lineThickness = 8;
        public ResultEvent OnRecognize = new ResultEvent();

        readonly List<UILineRenderer> lines = new List<UILineRenderer>();
        GestureData data = new GestureData();
        bool recognized;
        const int Samples = 32;

        /// <summary>The last drawing.</summary>
        public GestureData GetData() => data;
        /// <summary>The drawn lines.</summary>
        public List<UILineRenderer> GetLines() => lines;
        /// <summary>Clears the drawing.</summary>
        public void ClearLines()
        {
            CancelInvoke(nameof(Recognize));
            foreach (var l in lines) Destroy(l.gameObject);
            lines.Clear();
            data = new GestureData();
            recognized = false;
        }

        Vector2 ToRect(Vector2 screen, Camera cam)
        {
            var rt = (RectTransform)transform;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, screen, cam, out var local);
            return Rect.PointToNormalized(rt.rect, local);
        }

        public void OnBeginDrag(PointerEventData e)
        {
            if (recognized) ClearLines();
            CancelInvoke(nameof(Recognize));
            var go = new GameObject("Line" + lines.Count, typeof(RectTransform));
            go.transform.SetParent(transform, false);
            var rt = (RectTransform)go.transform;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
            var line = go.AddComponent<UILineRenderer>();
            line.relativeSize = true; line.LineThickness = lineThickness; line.raycastTarget = false;
            lines.Add(line);
            data.lines.Add(new GestureLine { points = { ToRect(e.pressPosition, e.pressEventCamera) } });
        }

        public void OnDrag(PointerEventData e)
        {
            if (lines.Count == 0) return;
            var p = ToRect(e.position, e.pressEventCamera);
            data.LastLine.points.Add(p);
            lines[lines.Count - 1].Points = data.LastLine.points.ToArray();
        }

        public void OnEndDrag(PointerEventData e) => Invoke(nameof(Recognize), recognizeDelay);

        void Recognize()
        {
            recognized = true;
            RecognitionResult best = null;
            var size = ((RectTransform)transform).rect.size;
            foreach (var pattern in patterns.Where(p => p != null && p.gesture != null))
            {
                var score = Score(data, size, pattern);
                if (score.Score >= scoreToAccept && (best == null || score > best.Score))
                    best = new RecognitionResult { Pattern = pattern, Score = score, Timestamp = Time.realtimeSinceStartup };
            }
            OnRecognize.Invoke(best ?? RecognitionResult.SharedInstance);
        }

        /// <summary>Errors in percent of the unit square: mean point distance, start/end distance, and length difference,
        /// each for the best matching of lines (in order and direction unless the pattern leaves them free). The drawn
        /// fractions are scaled by the rect's size first, so the drawing keeps its aspect.</summary>
        public static GestureScore Score(GestureData drawn, Vector2 size, GesturePattern pattern)
        {
            var a = Fit(drawn.lines.Where(l => l.points.Count > 1).Select(l => l.points.Select(p => Vector2.Scale(p, size)).ToList()).ToList());
            var b = Fit(pattern.gesture.lines.Select(l => l.closedLine && l.points.Count > 0 ? l.points.Append(l.points[0]).ToList() : l.points).ToList());
            if (a.Count == 0 || a.Count != b.Count) return GestureScore.CreateWorst;
            var closed = pattern.gesture.lines.Select(l => l.closedLine).ToArray();
            var orders = pattern.useLinesOrder ? new[] { Enumerable.Range(0, b.Count).ToArray() } : Permutations(b.Count);
            var best = GestureScore.CreateWorst;
            foreach (var order in orders)
            {
                var s = new GestureScore();
                for (int i = 0; i < a.Count; i++)
                {
                    var e = LineErrors(a[i], b[order[i]], closed[order[i]]);
                    if (!pattern.useLinesDirections)
                    {
                        var r = LineErrors(a[i], Enumerable.Reverse(b[order[i]]).ToList(), closed[order[i]]);
                        if (r.Item1 < e.Item1) e = r;
                    }
                    s.ErrorOne += e.Item1 / a.Count; s.ErrorTwo += e.Item2 / a.Count; s.ErrorThree += e.Item3 / a.Count;
                }
                if (s > best) best = s;
            }
            return best;
        }

        /// <summary>A closed pattern line may be drawn from any point along it: the best start is taken.</summary>
        static (float, float, float) LineErrors(List<Vector2> a, List<Vector2> b, bool closed)
        {
            var ra = Resample(a); var rb = Resample(b);
            float la = Length(a), lb = Length(b);
            (float, float, float) best = (float.MaxValue, 0, 0);
            for (int shift = 0; shift < (closed ? Samples - 1 : 1); shift++)
            {
                var rs = closed ? rb.Skip(shift).Take(Samples - 1 - shift).Concat(rb.Take(shift + 1)).ToList() : rb;
                float mean = ra.Zip(rs, Vector2.Distance).Average() * 100;
                float ends = (Vector2.Distance(ra[0], rs[0]) + Vector2.Distance(ra[Samples - 1], rs[Samples - 1])) * 50;
                if (mean < best.Item1) best = (mean, ends, Mathf.Abs(la - lb) / Mathf.Max(la, lb, 1e-5f) * 100);
            }
            return best;
        }

        static List<List<Vector2>> Fit(List<List<Vector2>> lines)
        {
            var all = lines.SelectMany(l => l).ToList();
            if (all.Count == 0) return new List<List<Vector2>>();
            var min = all.Aggregate(Vector2.Min); var max = all.Aggregate(Vector2.Max);
            var size = Mathf.Max(max.x - min.x, max.y - min.y, 1e-5f);
            var offset = (Vector2.one * size - (max - min)) / 2;
            return lines.Select(l => l.Select(p => (p - min + offset) / size).ToList()).ToList();
        }

        static float Length(List<Vector2> p) { float s = 0; for (int i = 1; i < p.Count; i++) s += Vector2.Distance(p[i - 1], p[i]); return s; }

        static List<Vector2> Resample(List<Vector2> points)
        {
            var p = new List<Vector2>(points);
            float step = Length(p) / (Samples - 1), acc = 0;
            var r = new List<Vector2> { p[0] };
            for (int i = 1; i < p.Count && r.Count < Samples; i++)
            {
                float d = Vector2.Distance(p[i - 1], p[i]);
                while (d > 0 && acc + d >= step && r.Count < Samples)
                {
                    var q = Vector2.Lerp(p[i - 1], p[i], (step - acc) / d);
                    r.Add(q); d -= step - acc; acc = 0; p[i - 1] = q;
                }
                acc += d;
            }
            while (r.Count < Samples) r.Add(p[p.Count - 1]);
            return r;
        }

        static int[][] Permutations(int n) =>
            n <= 1 ? new[] { Enumerable.Range(0, n).ToArray() }
            : Permutations(n - 1).SelectMany(p => Enumerable.Range(0, n).Select(i => p.Take(i).Append(n - 1).Concat(p.Skip(i)).ToArray())).ToArray();
    }
}
