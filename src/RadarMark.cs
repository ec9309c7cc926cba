/*
 * A radar icon in UI. Init must run first: it caches the Image, disables the animator and parents
 * and resets the RectTransform. Afterwards Size, Agro and color adjust the icon, each skipping its
 * work when its component is missing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class RadarMark : MonoBehaviour
{
    Image img;
    public Animator anim;
    public RectTransform trans;

    public float Size
    {
        set
        {
            // Sets both width and height, so the mark stays square.
            if(trans)
                trans.sizeDelta = Vector2.one * value;
        }
    }

    public bool Agro
    {
        get
        {
            if(anim)
            return anim.GetBool("Agro");
            return false;
        }
        set
        {
            if(anim)
            {
                anim.SetBool("Agro", value);
                // The animator runs only while the mark is agro and stays idle otherwise.
                anim.enabled = value;
            }
        }
    }

    public Color color
    {
        get
        {
            if(img)
            return img.color;
            return Color.clear;
        }
        set
        {
            // img is only fetched in Init, so setting a color before Init reaches the log branch.
            if (img)
                img.color = value;
            else
                Debug.Log("img Radar Mark is NULL");
        }
    }

    public void Init(Transform parent, float size)
    {
        img = GetComponent<Image>();
        anim.enabled = false;
        trans = GetComponent<RectTransform>();
        // SetParent keeps the world position by default; the scale is then reset so the parent's
        // scale does not carry over.
        trans.SetParent(parent);
        trans.localScale = Vector3.one;
        Size = size;
    }
}
