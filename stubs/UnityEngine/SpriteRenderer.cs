// Stand-in for the Unity engine: SpriteRenderer. Nothing is drawn; what would be drawn is kept.
namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool flipY;
    }
}
