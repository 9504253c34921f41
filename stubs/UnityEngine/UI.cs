// Stand-in for Unity's UI package (UnityEngine.UI): Image and Text keep what the scripts set.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
