using System;

/// <summary>
/// Marks a list of stored records; RefSerializer follows each item.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReferenceListAttribute : Attribute
{
}
