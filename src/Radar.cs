/*
 * Shows spawned NPCs as marks on a UI radar that rotates with the player's yaw. Start builds one
 * mark per NPC slot plus slot 0, a blue mark fixed at the center for the player. Each Update hides
 * every NPC mark, then places, colors and sizes one mark per spawned NPC within radius R.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
	public BotController BotCtrl;
	public PlayerController player;

	public RadarMark markPrefab; 
	List<NPCBehaviour> npces;
	public RadarMark[] radarObjects;
	Color cl_Alpha;
	public float MinSizeMark = 5;
	public float MaxSizeMark = 10;
	float angle;
	public float R = 1;
	float ScaleFactor = 1f;

	// Use this for initialization
	void Start ()
	{
		cl_Alpha = new Color(1, 1, 1, 0);
		// R is half the panel width minus a 10-unit margin, and world offsets are used directly as
		// local positions, so the radar's world range equals its UI radius.
		R = (GetComponent<RectTransform>().sizeDelta.x / 2) - 10;
		radarObjects = new RadarMark[BotCtrl.max_objects + 1 ];
		for (int i = 0; i <= BotCtrl.max_objects; i++)
		{
			var rmark = Instantiate(markPrefab);
			rmark.Init(transform, MinSizeMark);
			radarObjects[i] = rmark;
		}
		radarObjects[0].color = Color.blue;
		radarObjects[0].transform.localPosition = Vector3.zero;
	}
	void Update ()
	{
		angle = player.RotY;
		transform.rotation = Quaternion.Euler(0, 0, angle);
		npces = BotController.Instance.GetSpawnedObjects();
		for (int i = 1; i < radarObjects.Length; i++)
		{
			radarObjects[i].color = cl_Alpha;
		}
		// Uses at most max_objects NPC slots, and stops when fewer NPCs are spawned.
		for (int i = 1; i <= BotCtrl.max_objects; i++)
		{
			if (npces.Count < i)
			{
				break;
			}
			
			// Slot i shows npces[i-1] because slot 0 is the player.
			NPCBehaviour BotObj = npces[i -1];
			Vector3 dist = BotObj.position - player.position;
			if (dist.sqrMagnitude < R*R)
			{
				radarObjects[i].color = Color.green;
				if (BotObj.genus == Genus.Whale)
				{
					radarObjects[i].color = Color.yellow;
				}
				else if (BotObj.genus == Genus.Shark || BotObj.genus == Genus.Orka)
				{
					radarObjects[i].color = Color.red;
				}
				radarObjects[i].Agro = BotObj.Agrro;
				// Marks grow as NPCs come closer: with R 90 and MaxSizeMark 10, ScaleFactor is
				// 810, so an NPC at the center gets size 10 and one at squared distance 4050 gets
				// 5, before clamping.
				ScaleFactor = (R * R) / MaxSizeMark;
				radarObjects[i].Size = Mathf.Clamp(((R * R) - dist.sqrMagnitude) / ScaleFactor, MinSizeMark, MaxSizeMark);
			}
			else
			{
				radarObjects[i].color = cl_Alpha;
				radarObjects[i].Agro = false;
			}
			radarObjects[i].transform.localPosition = new Vector3(dist.x, dist.z, 0);
		}
	}
}
