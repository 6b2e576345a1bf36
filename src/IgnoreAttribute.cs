using System;

/// <summary>
/// Marks a member that is worked out from other data rather than kept as data of its own.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class IgnoreAttribute : Attribute
{
}
