/*
 * Keeps a rotating set of pooled NPCs around the player. MainConroller.Awake calls Init after the
 * pool is built, and Init starts a coroutine that runs every respawn_cd seconds. Each tick returns
 * NPCs beyond the destroy radius to MonoPull and spawns one more while fewer than max_objects are
 * out. Spawn picks a point in a ring around the player, checks it with two downward raycasts, pops
 * an object by key and tracks it in an NPCNode. NPCs also leave the live list when the gun reports
 * them drawn or when they raise OnDestroy.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotController : MonoBehaviour
{
    public static BotController Instance;

    /// <summary>
    /// Spawn points are sampled on the horizontal ring between min_spawn_radius and
    /// max_spawn_radius around the player.
    /// </summary>
    public float max_spawn_radius;
    public float min_spawn_radius;
    /// <summary>
    /// This is compared against squared distance, so it holds the radius squared: 10000 for a
    /// 100-unit radius.
    /// </summary>
    public float destroy_radius_sqr;

    public int max_objects;
    public float respawn_cd;
    /// <summary>
    /// This is the mask for the first downward ray; a hit also counts only if it is on the same
    /// layer as obj_with_allowed_layer.
    /// </summary>
    public LayerMask layer_mask;
    public GameObject obj_with_allowed_layer;
    /// <summary>
    /// These are pool group names used for random spawns; SetKeys fills them from the pool's
    /// children.
    /// </summary>
    public string[] keys;

    public MonoPull pull;

    /// <summary>
    /// These are the NPCs currently out in the world; the spawn coroutine, OnDrewImplementation and
    /// OnNPCDestroy remove entries through ReturnInPull.
    /// </summary>
    private List<NPCNode> objects_spawned;
    /// <summary>
    /// Every node ever created stays here after its object is returned, so a reused pooled object
    /// keeps one node and OnDestroy is subscribed only once.
    /// </summary>
    private List<NPCNode> all_inited_npc;

    private PlayerController player;

    private const float _aux_height = 400f;

    public event Action<NPCBehaviour> OnDrew;
    public event Action<NPCBehaviour> OnInit;

    /// <summary>
    /// This is the pool key used by the C key and SpawnConMenu; an empty key means a random one.
    /// </summary>
    public string Key = string.Empty;

    public BotController()
    {

    }
    public List<NPCBehaviour> GetSpawnedObjects()
    {
        return objects_spawned.Select(i => i.NPC).ToList(); 
    }
    /// <summary>
    /// Needs MonoPull.Instance and MainConroller.Instance.player to be set already;
    /// MainConroller.Awake initialises the pool before calling this.
    /// </summary>
    public void Init()
    {
        Instance = this;
        objects_spawned = new List<NPCNode>();

        all_inited_npc = new List<NPCNode>();

        pull = MonoPull.Instance;
        player = MainConroller.Instance.player;
        player.gun.OnGunDrew += OnDrewImplementation;

        StartCoroutine("cr_SpawnCD");
    }
    private IEnumerator cr_SpawnCD()
    {
        // One WaitForSeconds is reused for every tick, so changes to respawn_cd after Init are not
        // picked up.
        WaitForSeconds wfs = new WaitForSeconds(respawn_cd);

        while (true)
        {
            yield return wfs;
            // Walks backwards because ReturnInPull removes entries from objects_spawned during the
            // loop.
            for (int a = objects_spawned.Count - 1; a >= 0; a--)
            {
                    if (Vector3.SqrMagnitude(objects_spawned[a].position - player.position) > destroy_radius_sqr)
                    {
                        ReturnInPull(objects_spawned[a]);
                    }
            }
            // At most one NPC is added per tick, and Spawn may give up and add none.
            if (objects_spawned.Count < max_objects)
            {
                Spawn(string.Empty);
            }
        }
    }
    /// <summary>
    /// Deactivates the object in its pool group and drops it from the live list; the node stays in
    /// all_inited_npc for reuse.
    /// </summary>
    private void ReturnInPull(NPCNode node)
    {
        pull.Return(node.obj, node.pull_key);
        objects_spawned.Remove(node);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            SpawnConMenu();
        }
    }

    public void SpawnConMenu()
    {
        Spawn(Key);
        Debug.Log("Spawn " + Key);
    }
    /// <summary>
    /// Returns null without touching the pool when no spawn position is found within the sampling
    /// budget.
    /// </summary>
    public NPCBehaviour Spawn(string key)
    {
        bool err = false;
        Vector3 pos = GetRndSpawnPosition(out err);
        if (err) return null;

        // An empty key draws a random entry from keys.
        string local_key = key == string.Empty ? GetRndObject() : key;
        GameObject obj = pull.Pop(local_key);

        obj.transform.position = pos;

        NPCBehaviour npc = obj.GetComponent<NPCBehaviour>();
        // Pooled objects are reused, so the node from an earlier spawn is looked up first; OnInit
        // fires only the first time a given object is spawned.
        NPCNode node = all_inited_npc.Find(x => x.obj == obj);
        if (node == null)
        {
            node = new NPCNode(obj, local_key);
            all_inited_npc.Add(node);
            npc.OnDestroy += OnNPCDestroy;
            node.inited = true;
            if (OnInit != null) OnInit(npc);
        }
        objects_spawned.Add(node);

        // npc.Init runs on every spawn after positioning, so a reused object is set up again at
        // its new spot.
        npc.Init();
        return npc;
    }
    /// <summary>
    /// Only NPCs in the live list are handled; after the NPC is returned to the pool, OnDrew fires,
    /// and MainConroller uses it to pay the kill reward.
    /// </summary>
    public void OnDrewImplementation(NPCBehaviour sender)
    {   
        NPCNode node = objects_spawned.Find(x => x.obj == sender.gameObject);
        if (node == null) return;

        ReturnInPull(node);

        if (OnDrew != null) OnDrew(node.NPC);
    }
    /// <summary>
    /// Ignored when the NPC is no longer in the live list.
    /// </summary>
    private void OnNPCDestroy(NPCBehaviour sender)
    {
        NPCNode node = objects_spawned.Find(x => x.NPC == sender);
        if (node == null) return;

        ReturnInPull(node);
    }
    public event Action<NPCBehaviour> OnHarpooned;
    public void OnHarpoonedImplementation(NPCBehaviour sender)
    {
        if (OnHarpooned != null) OnHarpooned(sender);
    }

    private void Clear()
    {
        // Returns each object straight to the pool instead of through ReturnInPull, which would
        // remove entries while this loop walks forward; the list is emptied afterwards.
        for (int a = 0; a < objects_spawned.Count; a++)
        {
            pull.Return(objects_spawned[a].obj, objects_spawned[a].pull_key);
        }
        objects_spawned.Clear();
    }

    /// <summary>
    /// Uses rejection sampling with one shared budget of 100 circle samples. A point must lie
    /// outside min_spawn_radius, the ray cast from _aux_height above it must hit a collider on the
    /// allowed layer, and the next surface below that hit must be more than 10 units down. Any
    /// failure draws a new point, and the hundredth sample returns with error set.
    /// </summary>
    private Vector3 GetRndSpawnPosition(out bool error)
    {
        error = false;

        Vector2 circle_point = new Vector2();
        bool condition_circle = false;

        bool condition_to_space = false;

        RaycastHit hit = new RaycastHit();
        RaycastHit hitDown = new RaycastHit();

        int not_space = 100;

        while (!condition_to_space)
        {
            while (!condition_circle)
            {
                // With max_spawn_radius 50 a sample lies up to 50 units from the player; with
                // min_spawn_radius 20, a sample at distance 15 is rejected.
                circle_point = UnityEngine.Random.insideUnitCircle * max_spawn_radius;

                condition_circle = circle_point.x * circle_point.x + circle_point.y * circle_point.y > min_spawn_radius * min_spawn_radius;

                not_space--;

                if (not_space <= 0)
                {
                    error = true;
                    print("Err");
                    return Vector3.zero;
                }
            }


            Vector3 origin = new Vector3(circle_point.x, _aux_height, circle_point.y) + player.position;

            Ray ray = new Ray(origin, -Vector3.up);

            Physics.Raycast(ray, out hit, 800f, layer_mask);

            // Casts again from the first hit point, with no mask, to measure the open space below
            // it.
            Ray rayDown = new Ray(hit.point, -Vector3.up);

            Physics.Raycast(rayDown, out hitDown);


            condition_to_space =


                hit.collider != null &&
                hit.collider.gameObject.layer == obj_with_allowed_layer.layer
                &&
                hitDown.distance > 10;

            condition_circle = false;
        }
        // The height is random between the lower surface and the allowed hit: for example, hits at
        // y 5 and y 30 give a y between them.
        Vector3 ret = new Vector3(hit.point.x, UnityEngine.Random.Range(hitDown.point.y, hit.point.y), hit.point.z);
        return ret;
    }

    private string GetRndObject()
    {
        // Random.Range with int bounds excludes the upper bound, so any index of keys can be
        // picked.
        return keys[UnityEngine.Random.Range(0, keys.Length)];
    }

    /// <summary>
    /// This editor helper copies the names of the pool's children, the same group keys
    /// MonoPull.Init registers, so random keys match pool groups.
    /// </summary>
    [ContextMenu("Set Keys")]
    void SetKeys()
    {
        keys = new string[pull.transform.childCount];
        for (int a = 0; a < pull.transform.childCount; a++)
        {
            string ltmp = pull.transform.GetChild(a).name;
            keys[a] = ltmp;
        }
    }
    /// <summary>
    /// Pairs a pooled object with the key it was popped under, which is needed to return it to the
    /// right group.
    /// </summary>
    class NPCNode
    {
        public GameObject obj;
        public string pull_key;
        public Vector3 position { get { return obj.transform.position; } }
        public NPCBehaviour NPC { get { return npc; } }

        public bool inited;

        private NPCBehaviour npc;
        public NPCNode(GameObject obj, string pull_key)
        {
            this.obj = obj;
            this.pull_key = pull_key;
            npc = obj.GetComponent<NPCBehaviour>();
        }
    }
}
