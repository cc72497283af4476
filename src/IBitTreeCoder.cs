/// <summary>
/// Extends IBitModelCoder with parameter setup, a checksum over distances and a count accumulator.
/// </summary>
internal interface IBitTreeCoder : IBitModelCoder
{
	void SetParameters(uint historySize, uint keepBefore, uint maxLength, uint keepAfter);

	uint Checksum(uint[] distances);

	void Accumulate(uint count);
}
