/*
 * Applies the inspector's per-layer cull distances to the attached camera once at start.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour 
{
    public float[] distances;

    void Start()
    {
        var cam = GetComponent<Camera>();
        cam.layerCullDistances = distances;
    }
}
