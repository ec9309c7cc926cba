/*
 * On start, initialises the attached NPC and forwards its harpoon event to BotController.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour
{
	void Start ()
	{
		var npc = GetComponent<NPCBehaviour>();
		if(npc != null)
		{
			npc.Init();
			npc.OnFishHarpooned += (obj)=>{
				
				BotController.Instance.OnHarpoonedImplementation(npc);
			};
		}
	}
}
