// Stand-in for TextMesh Pro: a 3D text that holds its string; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
    }
}
