/// <summary>
/// Sandbox (0) and Production (1), the same layout as ApiEnvironment.
/// </summary>
public enum ServerEnvironment
{
	Sandbox,
	Production
}
