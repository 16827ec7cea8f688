// Stand-in for the EasyFontTextMesh text component: it holds the text the code sets.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string text = "";
}
