/// <summary>
/// Two operations, Add (0) and Sub (1); IGestureHandler.Handle defaults to Sub.
/// </summary>
public enum ArithmeticOp
{
	Add,
	Sub
}
