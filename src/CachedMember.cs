/*
 * Plain struct pairing a reflected member with its type and a field-or-not flag.
 */
using System;
using System.Reflection;

internal struct CachedMember
{
	public MemberInfo Member;

	public bool IsField;

	public Type MemberType;
}
