/*
 * Contract for a record that is at once a list, an ordered dictionary and a dictionary. It adds
 * state flag queries and getters for weight, priority, owner JSON type, timestamp and label. Each
 * of those values except the flags has a matching Apply setter, and the record also offers a title
 * reader and attachment to a JsonWriter.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using LitJson;

public interface IStoredRecord : IList, ICollection, IEnumerable, IOrderedDictionary, IDictionary
{
	/// <summary>
	/// SpecialName sets the metadata flag used for compiler-special members such as property
	/// accessors, here on the flag queries only.
	/// </summary>
	[SpecialName]
	bool IsDirty();

	[SpecialName]
	bool IsLocked();

	[SpecialName]
	bool IsCached();

	[SpecialName]
	bool IsSealed();

	[SpecialName]
	bool IsHidden();

	[SpecialName]
	bool IsEditable();

	[SpecialName]
	bool IsPinned();

	bool IsActive();

	double Weight();

	int Priority();

	JsonType FetchOwner();

	long Timestamp();

	string Label();

	void ApplyLock(bool value);

	void ApplyWeight(double value);

	void ApplyPriority(int value);

	void ApplyOwner(JsonType value);

	void ApplyTimestamp(long value);

	void ApplyLabel(string value);

	string ReadTitle();

	void Attach(JsonWriter writer);
}
