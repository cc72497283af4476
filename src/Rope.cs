/*
 * Simulates a 2D rope with Verlet integration and draws it with a LineRenderer. Start lays 35
 * segments in a vertical column 0.25 units apart, beginning under the mouse. FixedUpdate moves
 * every segment except the first by its implicit velocity plus gravity, then runs 50 constraint
 * passes that pin the first segment to the mouse and pull each pair of neighbours back toward the
 * segment length. Update copies the positions into the line.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rope : MonoBehaviour {

    private LineRenderer _lineRend;
    private List<RopeSegment> _ropeSegments = new List<RopeSegment>();
    private float _ropeSegLen = 0.25f;
    private int _segmentCount = 35;
    private float lineWidth = 0.1f;

    private void Start () {
        _lineRend = this.GetComponent<LineRenderer> ();
        Vector3 ropeStartPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
        for (int i = 0; i < _segmentCount; ++i) {
            _ropeSegments.Add (new RopeSegment (ropeStartPoint));
            ropeStartPoint.y -= _ropeSegLen;
        }
    }

    private void Update () {
        this.DrawRope ();
    }

    private void FixedUpdate () {
        this.Simulate ();
    }

    private void Simulate () {
        // SIMULATION
        Vector2 forceGravity = new Vector2 (0f, -1.5f);

        for (int i = 1; i < _segmentCount; ++i) {
            RopeSegment segment = _ropeSegments [i];
            // Velocity is the difference between the current and previous positions, so saving the
            // old position before moving carries momentum into the next step.
            Vector2 velocity = segment.position - segment.previousPosition;
            segment.previousPosition = segment.position;
            segment.position += velocity;
            segment.position += forceGravity * Time.fixedDeltaTime;
            // RopeSegment is a struct, so the changed copy has to be written back into the list.
            _ropeSegments [i] = segment;

        }

        // CONSTRAINTS
        for (int i = 0; i < 50; ++i) {
            this.ApplyConstraint ();
        }
    }

    private void ApplyConstraint () {
        //Constrant to first point 
        RopeSegment firstSegment = _ropeSegments [0];
        firstSegment.position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
        _ropeSegments [0] = firstSegment;


        for (int i = 0; i < _segmentCount - 1; ++i) {
            RopeSegment firstSeg = _ropeSegments [i];
            RopeSegment secondSeg = _ropeSegments [i + 1];

            float dist = (firstSeg.position - secondSeg.position).magnitude;
            float error = Mathf.Abs (dist - _ropeSegLen);
            Vector2 changeDir = Vector2.zero;

            if (dist > _ropeSegLen) {
                changeDir = (firstSeg.position - secondSeg.position).normalized;
            } else if (dist < _ropeSegLen) {
                changeDir = (secondSeg.position - firstSeg.position).normalized;
            }

            // For example, links 0.35 apart give an error of 0.1 along the direction from the
            // second segment to the first, so the pair closes by 0.1 in total.
            Vector2 changeAmount = changeDir * error;
            // The first segment is pinned to the mouse, so its neighbour takes the whole
            // correction; other pairs split it evenly.
            if (i != 0) {

                firstSeg.position -= changeAmount * 0.5f;
                _ropeSegments [i] = firstSeg;
                secondSeg.position += changeAmount * 0.5f;
                _ropeSegments [i + 1] = secondSeg;

            } else {
                secondSeg.position += changeAmount;
                _ropeSegments [i + 1] = secondSeg;
            }
        }
    }

    private void DrawRope () {
        float width = lineWidth;
        _lineRend.startWidth = width;
        _lineRend.endWidth = width;

        Vector3[] ropePositions = new Vector3[_segmentCount];
        for (int i = 0; i < _segmentCount; ++i) {
            ropePositions [i] = _ropeSegments [i].position;
        }
        _lineRend.positionCount = ropePositions.Length;
        _lineRend.SetPositions (ropePositions);
    }

    public struct RopeSegment {
        public Vector2 position;
        public Vector2 previousPosition;

        public RopeSegment (Vector2 pos) {
            position = pos;
            previousPosition = pos;
        }
    }
}
