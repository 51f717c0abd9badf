/*
 * Holds a single editable string label, which defaults to "LABEL?".
 */
using UnityEngine;

public class TextLabel : MonoBehaviour
{
    public string label = "LABEL?";
}
