/*
 * Contract for a coder bound to a stream by Initialize, with reset, flush, byte lookup, encoding
 * and position queries.
 */
using System.IO;

internal interface IBitModelCoder
{
	void Initialize(Stream stream);

	void Reset();

	void Flush();

	byte ReadByteAt(int index);

	uint Encode(int index, uint distance, uint limit);

	uint GetPosition();
}
