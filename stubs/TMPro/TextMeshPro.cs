// Stand-in for TextMeshPro: the text components with their text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
