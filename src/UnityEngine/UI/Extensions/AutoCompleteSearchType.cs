/*
 * Chooses between two autocomplete search strategies: array sorting or LINQ.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType
    {
        ArraySort,
        Linq
    }
}
