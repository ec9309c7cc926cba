/*
 * Creates GameObjects and their common UI or physics components in code, and every helper goes
 * through Make. Make gives the object a RectTransform when ui is true, and when a parent is given
 * it attaches the object without keeping its world position. The UI helpers return the component
 * they added, so the caller can fill in its fields. Loading and UrlButtons each put together a
 * small fixed group of objects.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building scene objects in code, as a scene file would hold them.
/// </summary>
static class Build
{
    public static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        // Passing typeof(RectTransform) at construction gives the object a RectTransform instead
        // of a plain Transform; the casts to RectTransform in Scenes depend on this.
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // With false, the child keeps its local values, so it sits at the parent's origin. The
        // Vector3 overload sets the world position only after this call.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static GameObject Make(string name, Transform parent, Vector3 position)
    {
        GameObject g = Make(name, parent);
        // This is a world position set after parenting. Box's Wall passes its barrier's own world
        // position, so the wall lands exactly on the barrier.
        g.transform.position = position;
        return g;
    }

    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject g = Make(name, parent, true);
        g.SetActive(active);
        return g;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Make(name, parent, true).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        Button b = Make(name, parent, true).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Slider Slider(string name, Transform parent) => Make(name, parent, true).AddComponent<Slider>();

    public static Image Image(string name, Transform parent) => Make(name, parent, true).AddComponent<Image>();

    public static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        // Each slot gets its own Sprite object. A count of 0 gives an empty array, and a negative
        // count throws.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite();
        return sprites;
    }

    public static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, int layer = 0, bool trigger = false)
    {
        GameObject g = Make(name, parent, position);
        g.layer = layer;
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    public static Loading Loading(Transform canvas)
    {
        Loading loading = Make("Loading", canvas, true).AddComponent<Loading>();
        // The backing panel starts inactive, and the progress slider is its child, so the slider
        // is hidden along with it.
        loading.Back = Panel("LoadingBack", loading.transform, false);
        loading.Progress = Slider("LoadingProgress", loading.Back.transform);
        return loading;
    }

    public static void UrlButtons(Transform parent)
    {
        // The two buttons bind to this URLButton instance at creation, so it has to exist before
        // they are made.
        URLButton url = Make("URL", parent).AddComponent<URLButton>();
        Button("Rate", parent, url.RateUs);
        Button("MoreGames", parent, url.FreeGamesBtn);
    }
}
