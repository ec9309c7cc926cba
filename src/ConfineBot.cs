/*
 * Puts an NPC back at its start position every frame while the player is at least
 * canMoveWhenPlayerCloserThan away, so it can only move once the player comes within that
 * distance.
 */
using UnityEngine;

public class ConfineBot : MonoBehaviour
{
    private Vector3 initialPosition;

    public float canMoveWhenPlayerCloserThan = 100f;

    private NPCBehaviour bot;
	void Start ()
    {
        bot = gameObject.GetComponent<NPCBehaviour>();
        initialPosition = gameObject.transform.position;
    }
	
	void Update ()
    {
        if (!PlayerIsNear(canMoveWhenPlayerCloserThan)) gameObject.transform.position = initialPosition;


    }

    bool PlayerIsNear(float radius)
    {
        return Vector3.Distance(transform.position, MainConroller.Instance.player.position) < radius;
    }
}
