// Stand-in for Unity's UI package: only the members the game calls.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }
}
