/*
 * Holds one integer and one float, with no behaviour.
 */
using UnityEngine;

public class ValuePair
{
    public int IntValue;
    public float FloatValue;
}
