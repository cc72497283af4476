/// <summary>
/// Four verification outcomes, Passed, Failed, Unknown and NotVerified, numbered 0 to 3.
/// </summary>
public enum PurchaseVerificationState
{
	ADJPVerificationStatePassed,
	ADJPVerificationStateFailed,
	ADJPVerificationStateUnknown,
	ADJPVerificationStateNotVerified
}
