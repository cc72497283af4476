/// <summary>
/// Three format choices: Auto (0), Binary and Xml.
/// </summary>
public enum SerializationFormat
{
	Auto,
	Binary,
	Xml
}
