/*
 * Runs a fish NPC. Init links the scene's player and water level, hooks the animation event to
 * Attack, restarts the range-check loop, enters Idle and rolls a species with a matching scale.
 * Each physics step keeps the fish below water_level, then either dashes at the player or moves
 * along direction. Idle and Walk hand over to each other through a random-length timer, while
 * Agressive and Panic hold until SetState is called again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QuariTix;

public class NPCBehaviour : Mono3DBehaviour
{
	public enum States {Idle, Walk, Agressive, Panic}

	public event Action<NPCBehaviour> OnFishHarpooned;
	public event Action<NPCBehaviour> OnFishDrew;
	public event Action<NPCBehaviour> OnDestroy;

	public PlayerController player;
	
	[Header("General")]
	public bool agressive;
	public Species specie;
	public Genus genus;

	[Header("Idle")]
	[Range(0,1)]
	public float mobility;
	public float rotation_speed;
	public float walk_speed;
	public float min_state_time;
	public float max_state_time;

	[Header("Battle")]
	public float dash_speed;
	public float attack_cd;
	
	[Header("Links")]
	public Animator anim;
	public AnimationEventRef anim_ref;

	[Header("Sounds")]
	public string attack_snd;
	public string hit_snd;
	public string die_snd;

	private float hp;

	private Transform target;
	public  States state;
	private float speed;
	public float[] Scales = new []{0.5f, 0.75f, 1f, 1.2f};
	public float range_attack = 90;
	public Vector3 direction = Vector3.zero;
	private Quaternion target_rotation;

	private float water_level;

	public void Init ()
	{
        trans.rotation = Quaternion.identity;
		player = MainConroller.Instance.player;
		water_level = player.water_level;
		if(anim_ref != null)
		{
			anim_ref.Init(new Action[]{Attack});
		}

		// Clears coroutines from an earlier Init so that the range loop and state timers are not
		// doubled when the object is reused.
		StopAllCoroutines();
		StartCoroutine(cr_CheckRange());
		SetState(States.Idle);
		InitSpecie();
	}

	private void InitSpecie()
	{
		var values = Enum.GetValues(typeof(Species));
		// The one index picks both the Species value and the Scales entry; for example, 1 gives
		// the second species at scale 0.75.
		var i = StaticData.SelectChance();
		specie = (Species)values.GetValue(i);
		trans.localScale = Vector3.one * Scales[i];
	}

	private void SetRandomDirection(Vector3 dir = new Vector3())
	{
		// A zero argument, the default, means a random direction; y is then zeroed so that turning
		// stays around the vertical axis.
		direction = dir == Vector3.zero ? UnityEngine.Random.onUnitSphere : dir;
		direction.y = 0;
		target_rotation = Quaternion.LookRotation(direction);
		target_rotation = Quaternion.Euler(0,target_rotation.eulerAngles.y,0);
	} 

	private void SimpleMove ()
	{
		if(direction == Vector3.zero)
		{
			return;
		}
		target_rotation = Quaternion.LookRotation(direction);
		trans.rotation = Quaternion.Slerp(trans.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
		var s = speed * Time.fixedDeltaTime;
		trans.Translate(0, 0, s);
	}

	private void BattleMove ()
	{
		direction = (player.position - position).normalized;
		target_rotation = Quaternion.LookRotation(direction);
		// Turn rate is scaled by dash_speed/speed, so a dash of 6 against a walk speed of 2 turns
		// three times as fast; in Agressive, speed equals dash_speed and the ratio is 1.
		trans.rotation = Quaternion.Slerp(trans.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed * (dash_speed / speed));
		var s = dash_speed * Time.fixedDeltaTime;
		trans.Translate(0, 0, s);
	}

	private void FixedUpdate ()
	{
		if (trans.position.y > water_level) {
			trans.position = new Vector3(trans.position.x, water_level-0.5f, trans.position.z);
		}
		rigid.useGravity = AboveWater;
		// The single & means Agrro is read every step even when agressive is false, so the
		// animator's Agro flag is refreshed each time; Panic without aggro gets no movement here.
		if((agressive & Agrro) | state == States.Agressive)
		{
			BattleMove();
		}
		else if(state != States.Panic)
			SimpleMove();
	}

	private bool AboveWater
	{
		get
		{
			return trans.position.y > MainConroller.Instance.water.position.y;
		}
	}

	private void OnCollisionEnter (Collision col)
	{
		if(col.collider != null && col.collider.tag != "Player")
			direction = -direction;
	}

	private IEnumerator cr_StateTimer ()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(min_state_time, max_state_time));
		SetState(UnityEngine.Random.value < mobility ? States.Walk : States.Idle);
	}

	public void SetState(States val)
	{
		state = val;
		switch(state)
		{
			case States.Idle:
				speed = 0;
				StartCoroutine(cr_StateTimer());
				break;
			case States.Walk:
				speed = walk_speed;
				SetRandomDirection();
				StartCoroutine(cr_StateTimer());
				break;
			case States.Agressive:
				speed = dash_speed;
				target = player.trans;
				break;
			case States.Panic:
				SetRandomDirection (player.trans.forward);
				StopAllCoroutines();
				break;
		}
	}

	public void ToSimpleState()
	{
		// Idle and Walk are left alone because re-entering Idle would start a second state timer.
		if(state == States.Idle || state == States.Walk)
			return;
		SetState(States.Idle);
	}

	private IEnumerator cr_CheckRange ()
	{
		var wfs = new WaitForSeconds(1.2f);
		while(true)
		{
			if(Agrro && attack_snd != string.Empty)
			{
				Sounder.Instance.Play(attack_snd);
			}
			yield return wfs;
		}
	}

	public void Attack()
	{
		StartCoroutine("cr_AttackCD");
	}
	
	private IEnumerator cr_AttackCD ()
	{
		yield return new WaitForSeconds (attack_cd);
	}

	public float DistanceToPlayer
	{
		get
		{
			// With no player the distance is range_attack squared, 8100 for 90, which fails the
			// Agrro range check.
			return player != null ? Vector3.Distance (position, player.position) : range_attack * range_attack;
		}
	}

	public bool Agrro
	{
		get
		{
			var b = DistanceToPlayer <= range_attack && agressive;
			anim.SetBool("Agro", b);
			return b;
		}
	}

	[ContextMenu("Set Animation Links")]
	void SetAnimLinks ()
	{
		anim = GetComponentInChildren<Animator>();
		anim_ref = GetComponentInChildren<AnimationEventRef>();
	}
}
