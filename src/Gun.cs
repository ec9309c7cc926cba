/*
 * Drives a harpoon gun through aim, shoot, hit and reel-in phases, and reports hits and landed
 * catches to subscribers through two callbacks. Pressing calls Aim and releasing calls
 * StartShooting, from the mouse while the cursor is locked or from the virtual Shoot button, and
 * each sets an animator trigger. Shoot raycasts for a fish to record as the target and fires the
 * ammo body. CatchTarget, GetHarpoon and EndShoot are the public steps that pin the ammo to the
 * target, reel it back and re-enable firing. Range, penetration and durability checks from
 * StaticData decide whether the catch lands, the harpoon breaks or the line tears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class Gun : MonoBehaviour {
    public Action<NPCBehaviour> OnGunHarpooned, OnGunDrew;
    private Animator anim;
	public int power = 10;
    public int MaxLineDistance = 100;
    public int Force = 10000;
    public Transform StartPoint;
	public Rigidbody Ammo;
	public GameObject LineObj;
    public Button AttackButton;
	private bool aim;
    /// <summary>
    /// Firing state is stored in the attack button: shoot is true exactly while the button is not
    /// interactable, so setting it also locks or unlocks the button.
    /// </summary>
    private bool shoot
    {
        get { return !AttackButton.interactable; }
        set {
            AttackButton.interactable = !value;

        }
    }

    public NPCBehaviour FishTarget;
    public bool isHaveDistance {
        get {
            if (FishTarget)
            {
                float dist = Vector3.Distance(MainConroller.Instance.player.position, FishTarget.position);
                return StaticData.RangeCurrentValue >= dist;
            }
            return false;
        }
    }
    /// <summary>
    /// Reading this property changes state: each read switches an aggressive target to its
    /// Agressive state, including on every reel-in frame. Whales always return false.
    /// </summary>
    public bool isWillPenetration {
        get
        {
            if (FishTarget)
            {
                if (FishTarget.genus == Genus.Whale)
                {
                    return false;
                }
                if (FishTarget.agressive)
                {
                    FishTarget.SetState(NPCBehaviour.States.Agressive);
                }
                return StaticData.WillPenetration(FishTarget.specie);
            }
            return false;
        }
    }
    public bool isHaveDurability {
        get
        {
            if (FishTarget)
            {
                return StaticData.HaveDurability(FishTarget.specie);
            }
            return false;
        }
    }

    void Awake()
	{
		anim = GetComponent<Animator>();
	}

    void Update()
    {
        if(Cursor.lockState == CursorLockMode.Locked)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Aim();
            }
            if(Input.GetMouseButtonUp(0))
            {
                StartShooting();
            }
        }
        Shooting();
    }

    public void Shooting ()
	{
        if (CnControls.CnInputManager.GetButtonDown("Shoot"))
        {
            Aim();
        }
        if (CnControls.CnInputManager.GetButtonUp("Shoot"))
        {
            StartShooting();
        }
    }

	void Aim()
	{
		// A new aim is ignored while already aiming or while a shot is in progress.
		if (aim || shoot)
		{
			return;
		}
		aim = true;
		anim.SetTrigger("Aim");
	}

	void StartShooting ()
	{
		// Firing needs a prior Aim and no shot in progress, and shoot stays true until EndShoot.
		if (shoot || !aim)
		{
			return;
		}
        shoot = true;
		anim.SetTrigger("Shoot");
	}

	public void Shoot ()
	{
        Sounder.Instance.Play("harpoon shoot");
        aim = false;
        LineObj.SetActive(true);
        // The ray starts ahead of the parent by the start point's local z offset and runs along
        // the parent's forward axis, up to MaxLineDistance.
        Ray rayForward = new Ray((transform.parent.position + transform.parent.forward * StartPoint.localPosition.z), transform.parent.forward);
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(rayForward, out hit, MaxLineDistance);
        if (hit.collider && hit.collider.gameObject.CompareTag("Fish"))
        {
            FishTarget = hit.collider.GetComponent<NPCBehaviour>();
        }
        // The ammo is unparented and made dynamic so the impulse moves it independently of the
        // gun.
        Ammo.transform.parent = null;
        Ammo.isKinematic = false;
        Ammo.AddForce(StartPoint.forward * Force, ForceMode.Impulse);
    }

    public void CatchTarget ()
    {
        if (FishTarget && isHaveDistance)
        {
            // The ammo is frozen and placed on the target; if penetration falls short, the ammo is
            // hidden and the target dropped.
            Ammo.velocity = Vector3.zero;
            Ammo.isKinematic = true;
            Ammo.transform.position = FishTarget.position;
            if (isWillPenetration)
            {
                OnHarpooned(FishTarget);
            } else
            {
                Sounder.Instance.Play("brake harpoon");
                MainConroller.Instance.popup.Show("You need a tougher harpoon to hit that prey", 2f);
                Ammo.GetComponent<Renderer>().enabled = false;
                FishTarget = null;
            }
        } else if (FishTarget && !isHaveDistance)
        {
            FishTarget = null;
            MainConroller.Instance.popup.Show("You need a stronger harpoon gun", 2f);
        }
    }

    public void GetHarpoon()
    {
        StartCoroutine("cr_GetHarpoon");
    }

    IEnumerator cr_GetHarpoon ()
    {

        Ammo.velocity = Vector3.zero;
        Ammo.isKinematic = true;
        // Parenting the target to the ammo drags it along while reeling.
        if (FishTarget && isHaveDistance)
        {
            FishTarget.transform.SetParent(Ammo.transform);
        }
        Ammo.transform.rotation = transform.rotation;
        Vector3 direction = (Ammo.position - StartPoint.position).normalized;
        Vector3 deltapos = Ammo.position - power * StaticData.StatLevels[StatType.Range] * direction;
        float distance = Vector3.Distance(Ammo.position, StartPoint.position);
        // Half the starting distance marks the point where a line without enough durability tears.
        float MideleDistance = distance / 2f;
        bool isMiddle = false;
        // Each frame pulls the ammo toward StartPoint at power times range level units per second;
        // for example, power 10 and range level 2 give 20 units per second. The loop ends once the
        // distance measured at the start of a frame is 1 or less.
        while (distance > 1f)
        {
            distance = Vector3.Distance(Ammo.position, StartPoint.position);
            isMiddle = MideleDistance > distance;
            if (isMiddle && !isHaveDurability && isWillPenetration )
            {
                Ammo.transform.DetachChildren();
                if (FishTarget)
                {
                    FishTarget.SetState(NPCBehaviour.States.Walk);
                }
                Sounder.Instance.Play("torn line");
                MainConroller.Instance.popup.Show("You need thicker line for bigger prey", 2f);
                GetGun();
                yield break;
            }

            direction = (Ammo.position - StartPoint.position).normalized;
            deltapos = Ammo.position - power * Time.deltaTime * StaticData.StatLevels[StatType.Range] * direction;
            Ammo.transform.position = deltapos;
            yield return null;
        }
        yield return null;
        GetGun();
    }

    void GetGun()
    {
        // The catch is reported only when durability holds; the ammo is then re-parented, reset to
        // StartPoint, shown again, and the target released.
        if (isHaveDurability)
        {
            OnDrew(FishTarget);
        }
        LineObj.SetActive(false);
        Ammo.transform.SetParent(transform);
        Ammo.transform.position = StartPoint.position;
        Ammo.transform.rotation = transform.rotation;
        Ammo.gameObject.SetActive(true);
        Ammo.GetComponent<Renderer>().enabled = true;
        anim.SetTrigger("Get_Gun");
        if (FishTarget)
        {
            FishTarget.trans.parent = null;
            FishTarget = null;
        }
    }

	public void EndShoot ()
	{
		shoot = false;
	}

    void OnDrew(NPCBehaviour target)
    {
        if (target & OnGunDrew!=null)
        {
            OnGunDrew.Invoke(target);
        }
    }

    void OnHarpooned(NPCBehaviour target)
    {
        if (target & OnGunHarpooned != null)
        {
            OnGunHarpooned.Invoke(target);
        }
    }

    void BreakLin()
    {

    }
    void BreakSpear()
    {
    }
}
