/*
 * Marker attribute with no members, used as [ReadOnly] on fields of the other components.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}
