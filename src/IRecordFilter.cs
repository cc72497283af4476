/// <summary>
/// Applies parallel arrays of property ids and values; CoderPropID has no named members.
/// </summary>
public interface IRecordFilter
{
	void Apply(CoderPropID[] ids, object[] properties);
}

public enum CoderPropID { }
