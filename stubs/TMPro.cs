// Stand-in for TextMesh Pro (TMPro): a text that keeps what it shows.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour
    {
        public string text = string.Empty;
    }
}
