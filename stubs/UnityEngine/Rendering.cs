// Stand-in of the Unity engine (UnityEngine): rendering types. Nothing is drawn; they hold their values.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public void SetTextureScale(string name, Vector2 scale) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];
    }

    public static class RenderSettings
    {
        public static bool fog;
    }
}
