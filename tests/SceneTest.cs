/*
 * Shared base for the scene tests. The constructor resets the Engine's static scene, and static
 * helpers build tagged objects, prefabs and fully wired components, run frames and input, and
 * query what the scene holds. Tests call the builders first, then Frames or Click to run updates,
 * then Count, Shots or Near to check results. Builders such as Gun and Player also leave extra
 * scene objects, which later queries will see.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    /// <summary>
    /// Runs before every test, so each test begins from whatever state Engine.Reset leaves.
    /// </summary>
    protected SceneTest() => Engine.Reset();

    protected static GameObject Go(string name = "go", string tag = "Untagged", GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject g = new GameObject(name) { tag = tag };
        // Passing false for worldPositionStays makes the given x and y a local offset from the
        // parent. A null parent leaves the object at the root.
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    protected static void Frames(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// The key is held for one frame and released on the next. Each click therefore costs two
    /// frames, and both the press and the release are seen.
    /// </summary>
    protected static void Click(string key)
    {
        Input.Press(key);
        Frames();
        Input.Release(key);
        Frames();
    }

    /// <summary>
    /// Uses a prefix match, so Count("Pellet") also counts "Pellet(Clone)" and any other name that
    /// starts the same way.
    /// </summary>
    protected static int Count(string name) => Engine.SceneObjects.Count(g => g.name.StartsWith(name));

    /// <summary>
    /// Every live scene object that carries a Projectile, whatever its name.
    /// </summary>
    protected static Projectile[] Shots => Engine.SceneObjects.Select(g => g.GetComponent<Projectile>()).Where(p => p != null).ToArray();

    /// <summary>
    /// The collider's object takes the tag as both its name and its tag, so Count with a tag also
    /// finds these colliders.
    /// </summary>
    protected static Collider2D Collider(string tag, float x = 0f, float y = 0f) => Go(tag, tag, null, x, y).AddComponent<Collider2D>();

    protected static void Camera() => Go("Main Camera", "MainCamera").AddComponent<Camera>();

    /// <summary>A local player with controls, arrow and a WeaponHolder with its manager.</summary>
    protected static PlayerControls Player(float x = 0f)
    {
        // Adds a main camera first. The arrow child carries the PlayerArrow and the
        // WeaponHolder-tagged object with its manager, which Holder finds.
        Camera();
        GameObject p = Go("Player", "localPlayer", null, x);
        p.AddComponent<Collider2D>();
        PlayerControls pc = p.AddComponent<PlayerControls>();
        pc.rb = p.AddComponent<Rigidbody2D>();
        pc.animator = p.AddComponent<Animator>();
        pc.canShoot = true;
        GameObject arrow = Go("Arrow", "Untagged", p);
        pc.pa = arrow.AddComponent<PlayerArrow>();
        pc.pa.pc = pc;
        pc.pa.flippedObject = Go("Body", "Untagged", p).transform;
        Go("WeaponHolder", "WeaponHolder", arrow).AddComponent<WeaponManager>();
        return pc;
    }

    protected static GameObject Bullet(bool friendly = true)
    {
        GameObject b = Engine.Prefab("Bullet");
        b.AddComponent<SpriteRenderer>();
        b.AddComponent<Collider2D>();
        Projectile p = b.AddComponent<Projectile>();
        p.isFriendly = friendly;
        p.isHostile = !friendly;
        // A despawnTime of 10 outlasts the frame counts used here. The impact effect's spawn point
        // is the bullet itself.
        p.despawnTime = 10f;
        p.effects = Engine.Prefab("Impact");
        p.effectSpawn = b;
        return b;
    }

    /// <summary>A weapon under parent, firing Bullets; an "Enemy" stands far away for them to find.</summary>
    protected static Weapon Gun(GameObject parent, bool holding = true, string name = "Gun")
    {
        Go("Target", "Enemy", null, 50f);
        GameObject g = Go(name, "Untagged", parent);
        Weapon w = g.AddComponent<Weapon>();
        w.holding = holding;
        w.weaponName = name;
        w.Parent = g.transform;
        w.weaponSprite = g.AddComponent<SpriteRenderer>();
        w.gunAudioSource = g.AddComponent<AudioSource>();
        w.ProjectileSpawn = g;
        w.Projectile = Bullet();
        w.ammoMax = 30;
        w.ammoUseMax = 10;
        w.damage = 10;
        w.semi = true;
        return w;
    }

    /// <summary>
    /// Finds the holder by tag, so it is the one Player creates. With no such tag in the scene,
    /// Unity returns null.
    /// </summary>
    protected static GameObject Holder => GameObject.FindGameObjectWithTag("WeaponHolder");

    /// <summary>An enemy with its arrow, sprites, animator and effects.</summary>
    protected static Enemy Enemy(float x = 0f)
    {
        GameObject g = Go("Enemy", "Enemy", null, x);
        Enemy e = g.AddComponent<Enemy>();
        e.enemyArrow = Go("EnemyArrow", "Untagged", g);
        e.extraSprites = Go("Sprites", "Untagged", g);
        e.animator = g.AddComponent<Animator>();
        e.effectSpawn = g.transform;
        e.damageEffect = Engine.Prefab("Hurt");
        e.deathEffect = Engine.Prefab("Death");
        // Enemy shots use a hostile Bullet, so they obey the hostile tag rules.
        e.projectile = Bullet(false);
        e.projectileLife = 10;
        e.canShoot = true;
        return e;
    }

    /// <summary>
    /// Uses an absolute tolerance of 0.001, and the failure message shows both values.
    /// </summary>
    protected static void Near(float expected, float actual) => Assert.True(Math.Abs(expected - actual) < 1e-3, $"{expected} vs {actual}");
}
