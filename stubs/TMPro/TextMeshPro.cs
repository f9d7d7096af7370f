// Stand-in for TextMeshPro (TMPro): the UI text TextMeshProUGUI and the world text TextMeshPro, with
// their text, color and enabled flag.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
