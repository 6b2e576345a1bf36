using System;

/// <summary>
/// Marks a field that points at another stored record; RefSerializer follows it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReferenceAttribute : Attribute
{
}
