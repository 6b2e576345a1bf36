using System;

/// <summary>
/// A marker for members that the record walks leave out; it does not stop BinaryFormatter.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class IgnoreAttribute : Attribute
{
}
