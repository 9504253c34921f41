// Stand-in for the Highlighting System asset's Highlighter: nothing is drawn; it keeps the
// outline state the car controllers set, for the example and the tests to read.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool constant { get; private set; }
        public Color constantColor { get; private set; }

        /// <summary>Only changes how the outline is drawn, so nothing is kept.</summary>
        public void SeeThroughOff() { }
        public void ConstantOn(Color color) { constant = true; constantColor = color; }
        public void ConstantOff() { constant = false; }
    }
}
