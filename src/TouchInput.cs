/*
 * Thin static wrapper over Unity's touch input, plus a global flag that defaults to true.
 */
using UnityEngine;

public static class TouchInput {
    public static int TouchCount {
        get {
            return Input.touchCount;
        }
    }

    public static Touch GetTouch(int index) {
        return Input.GetTouch(index);
    }

    public static bool IsEnabled = true;
}
