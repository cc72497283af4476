/// <summary>
/// Where a purchase started; reported as a number.
/// </summary>
public enum PurchaseOrigin
{
}
