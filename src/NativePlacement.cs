/// <summary>
/// Where a native (feed) ad shows; reported as a number.
/// </summary>
public enum NativePlacement
{
}
