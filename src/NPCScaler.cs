/*
 * Previews and stores a per-species scale for an NPCBehaviour, also in edit mode. Update applies
 * Scale to the NPC's transform every frame. Save writes Scale into npc.Scales at the index of the
 * chosen Species in the enum's value list, and SetScale reads it back from there.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NPCScaler : MonoBehaviour
{
    private NPCBehaviour npc;
    public Species specie;
    [Range(0,2)]
    public float Scale = 1;

    /// <summary>
    /// Fetching the component here keeps it set after inspector edits in the editor, where Awake
    /// may not have run.
    /// </summary>
    private void OnValidate()
    {
        npc = GetComponent<NPCBehaviour>();
    }

    private void Awake()
    {
        npc = GetComponent<NPCBehaviour>();
    }

    void Update()
    {
        npc.trans.localScale = Vector3.one * Scale;
    }

    public void Save()
    {
        // Enum.GetValues lists the values sorted by their numeric value, so if specie is the third
        // one its slot is index 2.
        var values = System.Enum.GetValues(typeof(Species));
        for (int i = 0; i < values.Length; i++)
        {
            if ((Species)values.GetValue(i) == specie)
            {
                npc.Scales[i] = Scale;
                break;
            }
        }
    }

    public void SetScale()
    {
        var values = System.Enum.GetValues(typeof(Species));
        for (int i = 0; i < values.Length; i++)
        {
            if ((Species)values.GetValue(i) == specie)
            {
                Scale = npc.Scales[i];
                npc.trans.localScale = Vector3.one * Scale;
                break;
            }
        }
    }
}
