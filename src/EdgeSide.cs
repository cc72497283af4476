/*
 * Flags enum with left and right as separate bits, so both combine to 0x3.
 */
using System;

[Flags]
internal enum EdgeSide
{
	esLeft = 0x1,
	esRight = 0x2
}
