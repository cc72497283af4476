/*
 * Contract for writing content to an output stream.
 */
using System.IO;

public interface IStreamWriter
{
	void Write(Stream outStream);
}
