/*
 * Builds the game's components by hand on an empty scene and lets Engine.Run advance physics by
 * seconds. The constructor makes an inactive MainConroller as the singleton, with a popup, a
 * Sounder and a player carrying a rigidbody, collider, target texts and a gun, so the tested
 * classes find them through MainConroller.Instance. Helpers add boxes, fish, a spawner with a
 * one-fish pool and a gun with its parts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's classes on a few objects built here, stepped by the engine stand-in's physics.
/// </summary>
public class PhysicsTests
{
    readonly MainConroller main;
    readonly PlayerController player;

    public PhysicsTests()
    {
        Fresh.Start();
        Engine.RegisterScene("Empty", () => { });
        Engine.LoadScene("Empty");
        GameObject holder = new GameObject("Main");
        // Deactivating the holder before AddComponent keeps MainConroller's Awake from running
        // while its fields are still empty.
        holder.SetActive(false);
        main = holder.AddComponent<MainConroller>();
        MainConroller.Instance = main;
        main.popup = new GameObject("Popup").AddComponent<PopupInfo>();
        main.popup.label = new GameObject("Label").AddComponent<Text>();
        main.popup.img = new GameObject("Image").AddComponent<Image>();
        new GameObject("Sounder").AddComponent<Sounder>();

        GameObject p = new GameObject("Player");
        p.tag = "Player";
        p.AddComponent<Rigidbody>().useGravity = false;
        p.AddComponent<SphereCollider>();
        player = main.player = p.AddComponent<PlayerController>();
        player.TargetName = new GameObject("Target").AddComponent<Text>();
        player.TargetDistance = new GameObject("Distance").AddComponent<Text>();
        player.water_level = 200;
        GameObject g = new GameObject("Gun");
        g.transform.SetParent(p.transform);
        player.gun = g.AddComponent<Gun>();
    }

    /// <summary>
    /// A BoxCollider of the given size on a chosen layer, optionally a trigger.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0, bool trigger = false)
    {
        GameObject o = new GameObject(name);
        o.transform.position = position;
        o.layer = layer;
        BoxCollider c = o.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return o;
    }

    /// <summary>
    /// A minimal NPC: a tagged object with a gravity-free rigidbody, a sphere collider and an
    /// Animator for the behaviour.
    /// </summary>
    NPCBehaviour Fish(Vector3 position, string tag = "Fish")
    {
        GameObject f = new GameObject("Fish");
        f.tag = tag;
        f.transform.position = position;
        f.AddComponent<Rigidbody>().useGravity = false;
        f.AddComponent<SphereCollider>();
        NPCBehaviour npc = f.AddComponent<NPCBehaviour>();
        npc.anim = f.AddComponent<Animator>();
        return npc;
    }

    /// <summary>
    /// The pool holds one fish under a group named Fish, the key the spawner is given; water sits
    /// at y 200, and layer_mask 1 &lt;&lt; 8 selects layer 8, the layer of the allowed surface in
    /// the first test.
    /// </summary>
    BotController Spawner(GameObject allowed)
    {
        GameObject pool = new GameObject("Pool");
        GameObject group = new GameObject("Fish");
        group.transform.SetParent(pool.transform);
        Fish(Vector3.zero).transform.SetParent(group.transform);
        main.water = new GameObject("Water").transform;
        main.water.position = new Vector3(0, 200, 0);
        MonoPull pull = pool.AddComponent<MonoPull>();
        pull.Init();
        BotController bot = new GameObject("Spawner").AddComponent<BotController>();
        bot.min_spawn_radius = 20;
        bot.max_spawn_radius = 50;
        bot.respawn_cd = 1000;
        bot.layer_mask = 1 << 8;
        bot.obj_with_allowed_layer = allowed;
        bot.keys = new[] { "Fish" };
        bot.Init();
        return bot;
    }

    [Fact]
    public void BotControllerSpawnsInTheRingBetweenTheSurfaceAndTheBottom()
    {
        // The trigger surface is on layer 8 at y 80 and the solid bottom at y 0, both 400 wide;
        // each spawn must land 20 to 50 from the player horizontally and between the box faces,
        // 0.5 to 80.5 for boxes 1 thick.
        GameObject surface = Box("Surface", new Vector3(0, 80, 0), new Vector3(400, 1, 400), 8, true);
        Box("Bottom", new Vector3(0, 0, 0), new Vector3(400, 1, 400));
        player.transform.position = new Vector3(10, 150, -5);
        BotController bot = Spawner(surface);

        for (int i = 0; i < 20; i++)
        {
            NPCBehaviour npc = bot.Spawn("Fish");
            Vector3 d = npc.position - player.position;
            float ring = new Vector3(d.x, 0, d.z).magnitude;
            Assert.InRange(ring, 20f, 50f);
            Assert.InRange(npc.position.y, 0.5f, 80.5f);
        }
        // Each Spawn call adds its NPC to the spawned list, 20 in all.
        Assert.Equal(20, bot.GetSpawnedObjects().Count);
    }

    [Fact]
    public void BotControllerSpawnsNothingWithoutAnAllowedSurface()
    {
        // Layer 9 is outside the mask, so Spawn finds no allowed surface and returns null.
        GameObject surface = Box("Surface", new Vector3(0, 80, 0), new Vector3(400, 1, 400), 9, true);
        Box("Bottom", new Vector3(0, 0, 0), new Vector3(400, 1, 400));
        BotController bot = Spawner(surface);

        Assert.Null(bot.Spawn("Fish"));
        Assert.Empty(bot.GetSpawnedObjects());
    }

    /// <summary>
    /// Fills the gun's references: a start point one unit forward, an ammo rigidbody, a line object
    /// and a Shoot button.
    /// </summary>
    Gun ArmedGun()
    {
        Gun gun = player.gun;
        gun.StartPoint = new GameObject("Start").transform;
        gun.StartPoint.SetParent(gun.transform);
        gun.StartPoint.localPosition = new Vector3(0, 0, 1);
        gun.Ammo = new GameObject("Ammo").AddComponent<Rigidbody>();
        gun.Ammo.transform.SetParent(gun.transform);
        gun.LineObj = new GameObject("Line");
        gun.AttackButton = new GameObject("Shoot").AddComponent<Button>();
        return gun;
    }

    [Fact]
    public void TheGunTakesAFishAheadAsItsTargetAndNothingElse()
    {
        Gun gun = ArmedGun();
        // An untagged object straight ahead is not taken as a target.
        NPCBehaviour rock = Fish(new Vector3(0, 0, 10), "Untagged");
        gun.Shoot();
        Assert.Null(gun.FishTarget);

        // With it disabled, the fish at z 15 on the line of fire is chosen over the one at z 8
        // raised 10 off it.
        rock.gameObject.SetActive(false);
        NPCBehaviour fish = Fish(new Vector3(0, 0, 15));
        Fish(new Vector3(0, 10, 8));
        gun.Shoot();
        Assert.Same(fish, gun.FishTarget);
    }

    [Fact]
    public void AWalkingFishTurnsBackFromAWall()
    {
        // The fish at x 30 walks toward +z at a wall at z 10; state times of 100 keep it walking,
        // and within 12 s it turns to -z and ends behind its start.
        main.water = new GameObject("Water").transform;
        main.water.position = new Vector3(0, 200, 0);
        Box("Wall", new Vector3(30, 0, 10), new Vector3(20, 20, 1));
        NPCBehaviour fish = Fish(new Vector3(30, 0, 0));
        fish.walk_speed = fish.rotation_speed = 2;
        fish.min_state_time = fish.max_state_time = 100;
        fish.Init();
        fish.SetState(NPCBehaviour.States.Walk);
        fish.direction = Vector3.forward;

        Engine.Run(12f);

        Assert.Equal(-Vector3.forward, fish.direction);
        Assert.True(fish.position.z < 0);
    }

    [Fact]
    public void ABarrierStopsThePlayerAndTellsTheLevelItOpensFrom()
    {
        // One barrier transform per BarriersOpenFromLevel entry; the wall under index 1 reports
        // level 3 in the popup.
        main.Bariers = Enumerable.Range(0, StaticData.BarriersOpenFromLevel.Length).Select(i => new GameObject("Barrier" + i).transform).ToArray();
        GameObject wall = Box("Wall", new Vector3(0, 0, 10), new Vector3(20, 20, 1));
        wall.transform.SetParent(main.Bariers[1]);
        wall.AddComponent<Barrier>();
        // Moving at 5 toward the wall face at z 9.5, the player's sphere stops short, so its
        // centre stays between 8 and 9.5.
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);

        Engine.Run(3f);

        Assert.Equal("You need level 3 to pass", main.popup.label.text);
        Assert.InRange(player.position.z, 8f, 9.5f);
        Assert.False(main.Bariers[0].gameObject.activeSelf);
    }
}
