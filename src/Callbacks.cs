/*
 * Delegate shapes for callbacks that take nothing, one int, bool, float, string or GameObject, and
 * for a yes/no test on an int.
 */
using UnityEngine;

public delegate void VoidCallback();

public delegate void IntCallback(int value);


public delegate void BoolCallback(bool value);

public delegate void FloatCallback(float value);

public delegate void StringCallback(string value);

public delegate bool IntPredicate(int value);

public delegate void GameObjectCallback(GameObject target);

/// <summary>
/// Pairs the target GameObject with an int index.
/// </summary>
public delegate void GameObjectIndexCallback(GameObject target, int index);
