/*
 * Holds a start and an end point; IsCompatible returns true for any other pair.
 */
using UnityEngine;

public struct EndpointPair {
    public Vector2 Start;
    public Vector2 End;

    public bool IsCompatible(EndpointPair other) {
        return true;
    }
}
