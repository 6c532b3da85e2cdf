// Stand-in for the Unity engine: the UI components that the game's scripts use, holding the
// values that they set and the host reads.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class InputField : Component
    {
        public string text;
    }

    public class Button : Component
    {
    }
}
