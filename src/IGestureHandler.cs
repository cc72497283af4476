/// <summary>
/// Handles a mesh source with an arithmetic op; callers that omit the op get Sub.
/// </summary>
public interface IGestureHandler
{
	void Handle(IMeshSource source, ArithmeticOp op = ArithmeticOp.Sub);
}
