// Stand-in for the Easy Touch Controls asset's extension that ETCArea.cs calls.
using UnityEngine;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component cp) { return cp.transform as RectTransform; }
}
