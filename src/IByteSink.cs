/// <summary>
/// Receives whole byte arrays through a single Push method.
/// </summary>
public interface IByteSink
{
	void Push(byte[] data);
}
