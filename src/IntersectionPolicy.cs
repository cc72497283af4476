/*
 * Flags enum in which ipNone is zero and ipBoth (0x3) equals ipLeft | ipRight.
 */
using System;

[Flags]
internal enum IntersectionPolicy
{
	ipNone = 0x0,
	ipLeft = 0x1,
	ipRight = 0x2,
	ipBoth = 0x3
}
