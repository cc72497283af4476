/*
 * Contract for running a codec from an input stream to an output stream, given both sizes and a
 * progress reporter.
 */
using System.IO;

public interface ICodecRunner
{
	void Run(Stream inStream, Stream outStream, long inSize, long outSize, IProgressReporter progress);
}
