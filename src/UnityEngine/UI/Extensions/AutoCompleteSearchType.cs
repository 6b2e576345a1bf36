/*
 * Chooses how autocomplete searches its options: by array sort or by LINQ.
 */
using System;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType
    {
        ArraySort,
        Linq
    }
}
