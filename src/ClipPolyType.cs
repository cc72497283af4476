/// <summary>
/// Two roles a path can take: subject (0) or clip (1).
/// </summary>
public enum ClipPolyType
{
	ptSubject,
	ptClip
}
