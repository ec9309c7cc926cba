/*
 * Use disables the barrel. A coroutine then hides its mesh, turns off its collider and drops the
 * water tag for time seconds, then restores them with the tag water.
 */
using UnityEngine;
using System.Collections;

public class water_barrel : MonoBehaviour 
{
    public bool global_water;
    public int time = 30;
    
    public bool enable = true;

    public void Use()
    {
        enable = false;
        StartCoroutine("wait");
    }

    IEnumerator wait()
    {
        MeshRenderer mesh = GetComponent<MeshRenderer>();
        Collider col = GetComponent<Collider>();
        mesh.enabled = false;
        col.enabled = false;
        tag = "Untagged";

        yield return new WaitForSeconds(time);
        mesh.enabled = true;
        col.enabled = true;
        tag = "water";
    }
}
