/*
 * Class attribute whose constructor takes a version number and keeps nothing.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class SavableAttribute : Attribute
{
    public SavableAttribute(int version)
    {
    }
}
