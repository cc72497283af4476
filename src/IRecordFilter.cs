public interface IRecordFilter
{
	/// <summary>
	/// ids and properties are parallel arrays, matched by index.
	/// </summary>
	void Apply(dg[] ids, object[] properties);
}

public enum dg { }
