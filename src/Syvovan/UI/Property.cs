/*
 * Serializable key/value pair produced by PropertyParser; Value may hold a nested LayoutProperty.
 */
using System;

namespace Syvovan.UI
{
    [Serializable]
    public class Property
    {
        public string Key;
        public object Value;
    }
}
