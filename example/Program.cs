// The start: plays the engine's part for one level. It builds the level from the game's own
// classes as its scene would hold them, then plays it frame by frame with scripted input, and
// delivers the trigger contacts that the engine's physics would find. Everything printed is read
// from the game's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one level in code and plays it. Make and Projectile assemble the scene objects and the
/// two bullet prefabs, and Main wires the player, a weapon pedestal, an enemy and the HUD from the
/// game's components. It then runs up to 3000 frames. Each frame first sets scripted input from the
/// state left by the previous frame (walk right, press E at the pedestal, then alternate firing and
/// reloading). It then calls Engine.Frame, hands trigger contacts to bullets that came close to the
/// enemy or the player, and prints whatever changed in pickup, HUD, health, reload and death state.
/// </summary>
static class Program
{
    /// <summary>
    /// Creates a scene object under parent, or at the root when parent is null; position is taken
    /// as local to that parent.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        // Passing false keeps the local values as set, so children are placed by offsets from
        // their parent, such as the ground check 0.5 below the player.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// Builds a bullet prefab outside the scene; friendly and hostile are always set as opposites,
    /// so one flag picks the side.
    /// </summary>
    static GameObject Projectile(string name, bool friendly, GameObject impact)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Collider2D>();
        Projectile projectile = prefab.AddComponent<Projectile>();
        projectile.isFriendly = friendly;
        projectile.isHostile = !friendly;
        projectile.effects = impact;
        // Points at the prefab itself, so each Instantiate copy ends up pointing at that copy,
        // because the engine's copy remaps references into the copied object.
        projectile.effectSpawn = prefab;
        projectile.despawnTime = 3f;
        return prefab;
    }

    static void Main()
    {
        // The level.
        Make("Main Camera", new Vector3(5f, 0f, -10f), null, "MainCamera").AddComponent<Camera>();
        // One shared impact prefab serves both bullet types and the enemy's damage and death
        // effects.
        GameObject impact = Engine.Prefab("Impact");
        impact.AddComponent<ParticleDelete>();

        // The "localPlayer" tag is how other scripts can find this object as the player.
        GameObject player = Make("Player", Vector3.zero, null, "localPlayer");
        Collider2D playerCollider = player.AddComponent<Collider2D>();
        Player playerScript = player.AddComponent<Player>();
        PlayerControls controls = player.AddComponent<PlayerControls>();
        controls.rb = player.AddComponent<Rigidbody2D>();
        controls.animator = player.AddComponent<Animator>();
        controls.canShoot = true;
        GameObject body = Make("Body", Vector3.zero, player.transform);
        playerScript.playerSprite = body.AddComponent<SpriteRenderer>();
        playerScript.scarf = Make("Scarf", Vector3.zero, body.transform).AddComponent<SpriteRenderer>();
        GameObject feet = Make("GroundCheck", new Vector3(0f, -0.5f, 0f), player.transform);
        feet.AddComponent<GroundCheck>().pc = controls;
        GameObject arrow = Make("Arrow", new Vector3(0f, 0.4f, 0f), player.transform);
        PlayerArrow aim = arrow.AddComponent<PlayerArrow>();
        aim.pc = controls;
        aim.flippedObject = body.transform;
        controls.pa = aim;
        // Parented to the aiming arrow, so the holder and any weapon put in it follow the aim; its
        // tag lets other scripts find it.
        GameObject holder = Make("WeaponHolder", new Vector3(0.5f, 0f, 0f), arrow.transform, "WeaponHolder");
        WeaponManager manager = holder.AddComponent<WeaponManager>();

        // Placed 30 units to the left, and the loop never delivers a contact with it.
        Make("Remote Player", new Vector3(-30f, 0f, 0f), null, "remotePlayer").AddComponent<Collider2D>();
        GameObject ground = Make("Ground", new Vector3(0f, -1f, 0f), null, "Ground");
        Collider2D groundCollider = ground.AddComponent<Collider2D>();

        // At x 2, just past the 1.8 where the scripted walk stops.
        GameObject pedestalObject = Make("Pedestal", new Vector3(2f, 0f, 0f));
        Pedestal pedestal = pedestalObject.AddComponent<Pedestal>();
        pedestal.animator = pedestalObject.AddComponent<Animator>();
        pedestal.highlight = Make("Highlight", Vector3.zero, pedestalObject.transform);
        pedestal.hasItem = true;
        GameObject gun = Make("Pistol", new Vector3(0f, 0.5f, 0f), pedestalObject.transform);
        pedestal.pedestalItem = gun;
        Weapon weapon = gun.AddComponent<Weapon>();
        weapon.weaponName = "Pistol";
        weapon.semi = true;
        weapon.damage = 10;
        weapon.ammoMax = 18;
        weapon.ammoUseMax = 6;
        weapon.reloadTime = 1f;
        weapon.timeBetweenProjectiles = 0.25f;
        weapon.projectileSpeed = 20f;
        weapon.weaponSprite = gun.AddComponent<SpriteRenderer>();
        weapon.gunAudioSource = gun.AddComponent<AudioSource>();
        weapon.Parent = gun.transform;
        weapon.ProjectileSpawn = Make("Muzzle", new Vector3(0.4f, 0f, 0f), gun.transform);
        weapon.Projectile = Projectile("Bullet", true, impact);

        GameObject enemyObject = Make("Enemy", new Vector3(10f, 0f, 0f), null, "Enemy");
        Collider2D enemyCollider = enemyObject.AddComponent<Collider2D>();
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.animator = enemyObject.AddComponent<Animator>();
        enemy.enemyArrow = Make("EnemyArrow", Vector3.zero, enemyObject.transform);
        enemy.extraSprites = Make("EnemySprites", Vector3.zero, enemyObject.transform);
        enemy.effectSpawn = enemyObject.transform;
        enemy.damageEffect = impact;
        enemy.deathEffect = impact;
        enemy.deathTime = 0.5f;
        enemy.immuneTime = 0.1f;
        enemy.canShoot = true;
        enemy.shootTimeMax = 2f;
        enemy.projectileSpeed = 10;
        enemy.projectileLife = 3;
        enemy.projectile = Projectile("EnemyBullet", false, impact);
        Targeting targeting = enemyObject.AddComponent<Targeting>();
        targeting.E = enemy;
        targeting.enemyArrow = enemy.enemyArrow;
        targeting.setAngle = 0f;
        // The enemy targets the player object directly.
        targeting.tempTarget = player;

        GameObject hud = Make("GameManager", Vector3.zero);
        GameManager gameManager = hud.AddComponent<GameManager>();
        gameManager.weaponHolder = holder;
        gameManager.ReserveText = Make("ReserveText", Vector3.zero, hud.transform).AddComponent<Text>();
        gameManager.AmmoText = Make("AmmoText", Vector3.zero, hud.transform).AddComponent<Text>();
        gameManager.WeaponNameText = Make("WeaponNameText", Vector3.zero, hud.transform).AddComponent<Text>();

        // The play.
        HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        // Delivers a trigger enter to a only the first time it meets b, so a bullet that stays
        // near the enemy for several frames counts once.
        void Contact(GameObject a, Collider2D b)
        {
            if (touching.Add((a, b.gameObject)))
            {
                a.SendMessage("OnTriggerEnter2D", b);
            }
        }
        string Hud() => $"HUD reserve {gameManager.ReserveText.text} | magazine {gameManager.AmmoText.text} | {gameManager.WeaponNameText.text}";

        // The enemy is 10 units right of the player and the pedestal is 2 to the right.
        Console.WriteLine($"Player at x {player.transform.position.x:0.00}, enemy health {enemy.health}, pedestal at x 2: walking right.");
        // Sent directly rather than through Contact, before the first frame, so the feet start out
        // touching the ground and the pair is not recorded in touching.
        feet.SendMessage("OnTriggerEnter2D", groundCollider);
        Input.Press("d");
        // Baselines for the change checks after each frame; a print happens only when a value
        // differs from these.
        int enemyHealth = enemy.maxHealth, playerHealth = playerScript.health;
        bool wasReloading = false, wasDead = false, pickedUp = false;
        string hudShown = null;
        // Ends after 3000 frames, 50 seconds at the default 1/60 s frame, or as soon as the enemy
        // object is destroyed and tests false.
        for (int frame = 1; frame <= 3000 && enemyObject; frame++)
        {
            // Moves the mouse onto the enemy's screen position every frame, so the aim follows the
            // enemy as either one moves.
            Input.mousePosition = Camera.main.WorldToScreenPoint(enemyObject.transform.position);
            // The else-if chain changes at most one key per frame; each press is undone on a later
            // frame, so E and the mouse button are each held for exactly one frame.
            if (Input.GetKey("d") && player.transform.position.x >= 1.8f)
            {
                Input.Release("d");
                Contact(pedestalObject, playerCollider);
                Console.WriteLine($"Frame {frame}: at the pedestal (x {player.transform.position.x:0.00}), highlight on: {pedestal.highlight.activeSelf}; pressing E.");
                // Pressed on the same frame as the contact, so the pedestal has both the player's
                // contact and the key when the frame runs.
                Input.Press("e");
            }
            else if (Input.GetKey("e"))
            {
                Input.Release("e");
            }
            else if (Input.GetKey("mouse 0"))
            {
                Input.Release("mouse 0");
            }
            else if (pickedUp && !enemy.dead && controls.canShoot && !weapon.reloading)
            {
                // With the magazine at 2 or fewer of its 6 and reserve left, it reloads instead of
                // firing, so a magazine is never emptied while reserve remains.
                if (weapon.ammoUse <= 2 && weapon.ammoRes > 0)
                {
                    Input.Press("r");
                }
                else
                {
                    // Released on the next frame, so with a semi-automatic weapon every shot needs
                    // a fresh press, at most one shot every second frame.
                    Input.Press("mouse 0");
                }
            }
            else if (Input.GetKey("r"))
            {
                Input.Release("r");
            }

            Engine.Frame();

            // Contacts are worked out after the frame from the positions it produced, standing in
            // for the engine's trigger detection.
            foreach (GameObject shot in Engine.SceneObjects.Where(g => g.GetComponent<Projectile>() != null).ToArray())
            {
                // A bullet counts as touching the enemy within 0.5 units and the player within
                // 0.6; the player's own bullets are checked against the player too.
                if (Vector3.Distance(shot.transform.position, enemyObject.transform.position) < 0.5f)
                {
                    Contact(shot, enemyCollider);
                }
                if (Vector3.Distance(shot.transform.position, player.transform.position) < 0.6f)
                {
                    Contact(shot, playerCollider);
                }
            }

            // Pickup is detected only when the manager's list holds the pedestal's gun, and it is
            // reported once.
            if (!pickedUp && manager.weapons.Contains(gun))
            {
                pickedUp = true;
                Console.WriteLine($"Frame {frame}: picked up {weapon.weaponName}; holder {gun.transform.parent.name}, manager's list [{string.Join(", ", manager.weapons.Select(w => w.name))}], pedestal open: {pedestal.isOpen}.");
            }
            // The HUD line is printed only when its text differs from the last one shown, and only
            // after pickup.
            if (pickedUp && Hud() != hudShown)
            {
                hudShown = Hud();
                Console.WriteLine($"Frame {frame}: {hudShown}");
            }
            if (enemy.health != enemyHealth)
            {
                enemyHealth = enemy.health;
                Console.WriteLine($"Frame {frame}: hit! enemy health {enemy.health}/{enemy.maxHealth}.");
            }
            if (playerScript.health != playerHealth)
            {
                playerHealth = playerScript.health;
                Console.WriteLine($"Frame {frame}: the enemy's shot hits the player: player health {playerScript.health}.");
            }
            if (weapon.reloading != wasReloading)
            {
                wasReloading = weapon.reloading;
                // Printed on each change, once when a reload starts and once when it ends.
                Console.WriteLine(wasReloading ? $"Frame {frame}: R pressed, reloading for {weapon.reloadTime} s." : $"Frame {frame}: reloaded.");
            }
            if (enemy.dead && !wasDead)
            {
                wasDead = true;
                Console.WriteLine($"Frame {frame}: the enemy dies (death animation: {enemy.deathAnimation}).");
            }
            // True on the frame the enemy object is destroyed; the loop condition then ends the
            // run.
            if (!enemyObject)
            {
                Console.WriteLine($"Frame {frame}: the enemy is removed from the scene; \"Enemy\" found: {GameObject.FindGameObjectWithTag("Enemy") != null}.");
            }
        }
    }
}
