/// <summary>
/// A 2D point in fixed units (see PointConversions.FixedScale).
/// </summary>
public struct FixedPoint
{
    public long x;
    public long y;
}
