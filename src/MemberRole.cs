/// <summary>
/// Five roles numbered 0 to 4, from InArray through Value.
/// </summary>
internal enum MemberRole
{
	InArray,
	InObject,
	NotAProperty,
	Property,
	Value
}
