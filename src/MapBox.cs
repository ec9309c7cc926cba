/*
 * While the map is open, this forces the water's Y scale positive and shows the map camera. On
 * close it restores the earlier Y scale, which CameraUnderwater sets to -1 underwater.
 */
using UnityEngine;

public class MapBox : MonoBehaviour
{
    public Transform water;
    public GameObject map_camera;

    private float water_sign = 1f;

    private void OnEnable()
    {
        water_sign = water.localScale.y;
        water.localScale = new Vector3(water.localScale.x, Mathf.Abs(water.localScale.y), water.localScale.z);
        map_camera.SetActive(true);
    }
    void OnDisable()
    {
        water.localScale = new Vector3(water.localScale.x, water_sign, water.localScale.z);
        map_camera.SetActive(false);
    }
}
