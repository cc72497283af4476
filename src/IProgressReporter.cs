/// <summary>
/// Receives input and output size counts as progress updates.
/// </summary>
public interface IProgressReporter
{
	void ReportProgress(long inSize, long outSize);
}
