using UnityEngine;

// Shows a field in the editor without letting it be changed.
public class ReadOnlyAttribute : PropertyAttribute
{
}
