/*
 * Switches the scene between above-water and underwater presentation when the player crosses the
 * water level. Update compares the current state with the previous frame and calls
 * SetUnderwaterEffect only when it changes. That call toggles fog, mirrors the water's Y scale,
 * swaps music and volume, and flips the tagged object groups and the listed effect behaviours.
 */
using UnityEngine;

public class CameraUnderwater : MonoBehaviour
{
    public Transform water_trans;
    public Transform camera_target;
    public Animator anim;

    public MonoBehaviour[] shaders;

    public PlayerController player;

    public Vector3 anim_camera_target_position;

    /// <summary>
    /// This starts false, so the effect is applied on the first frame only if the player begins
    /// underwater.
    /// </summary>
    private bool underwater_prev_frame;

    private GameObject[] above_water_objects;
    private GameObject[] under_water_objects;

    public AudioSource music;
    public AudioClip underwater_music;
    public AudioClip abovewater_music;
    void Start()
    {
        // Tagged objects are collected once, and FindGameObjectsWithTag returns only active
        // objects, so both groups must be active at Start.
        above_water_objects = GameObject.FindGameObjectsWithTag("AboveWater");
        under_water_objects = GameObject.FindGameObjectsWithTag("UnderWater");
        player = MainConroller.Instance.player;
    }
    public bool IsUnderwater { get { return player.y < player.water_level; } }
    void Update()
    {
        bool current = IsUnderwater;
        if (current != underwater_prev_frame)
        {
            SetUnderwaterEffect(current);
        }
        underwater_prev_frame = current;
    }
    private void SetUnderwaterEffect(bool value)
    {
        RenderSettings.fog = value;
        water_trans.localScale = new Vector3(water_trans.localScale.x, value ? -1 : 1, water_trans.localScale.z);
        music.Stop();
        music.clip = value ? underwater_music : abovewater_music;
        music.volume = value ? 0.8f : 0.05f;
        music.Play();
        foreach(GameObject obj in under_water_objects)
        {
            obj.SetActive(value);
        }
        foreach (GameObject obj in above_water_objects)
        {
            obj.SetActive(!value);
        }
        foreach (MonoBehaviour mono in shaders)
        {
            mono.enabled = value;
        }
    }
}
