// Stand-in for the Unity UI Extensions package's NicerOutline and UILineRenderer (Unity package, not rebuilt).
namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : BaseMeshEffect
    {
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }

    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] Points { get; set; } = new Vector2[0];
    }
}
