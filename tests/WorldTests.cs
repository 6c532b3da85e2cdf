/*
 * Runs scene-level behaviour over many frames: projectile motion, damage and despawn, cluster and
 * split bullets, enemy damage and death, targeting, a turret, spawners, platforms, collision
 * ignoring, shields, camera follow and parallax, and short-lived effects. Each test builds objects
 * with the SceneTest helpers and calls the contact handlers directly with SendMessage. It then
 * reads positions, health, flags and object counts after a counted number of frames. The asserts
 * treat a default Frame as a sixtieth of a second, so 30 frames span 0.5 s, while Engine.Frame
 * with an argument advances by that amount.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void ProjectilesMoveHitByTagAndDespawn()
    {
        Enemy enemy = Enemy(5f);
        Collider2D enemyBody = enemy.gameObject.AddComponent<Collider2D>();
        GameObject target = Go("Player", "localPlayer");
        Player player = target.AddComponent<Player>();
        player.scarf = player.playerSprite = target.AddComponent<SpriteRenderer>();
        Frames();
        // Rotating 90° about z turns local x into world y, so one frame moves the bullet 0.2 up
        // with no sideways drift.
        GameObject shot = Object.Instantiate(Bullet(), Vector3.zero, Quaternion.Euler(0f, 0f, 90f));
        Frames();
        Near(0.2f, shot.transform.position.y);
        Near(0f, shot.transform.position.x);
        shot.SendMessage("OnTriggerEnter2D", enemyBody);
        Frames();
        // One plain hit leaves the enemy at 40, destroys the bullet and spawns exactly one Impact.
        Assert.Equal(40, enemy.health);
        Assert.False(shot);
        Assert.Equal(1, Count("Impact"));
        GameObject fast = Object.Instantiate(Bullet());
        // fastDamage hits once on contact and again on the next frame, taking health from 40 to 30
        // and then to 20.
        fast.GetComponent<Projectile>().fastDamage = true;
        fast.SendMessage("OnTriggerEnter2D", enemyBody);
        Assert.Equal(30, enemy.health);
        Frames();
        Assert.Equal(20, enemy.health);
        GameObject hostile = Object.Instantiate(Bullet(false));
        // A hostile bullet touching the localPlayer leaves the Player at 90.
        hostile.SendMessage("OnTriggerEnter2D", target.AddComponent<Collider2D>());
        Assert.Equal(90, player.health);
        GameObject late = Object.Instantiate(Bullet());
        // A 0.5 s despawnTime keeps the bullet alive through 29 frames, and it is gone after 31.
        late.GetComponent<Projectile>().despawnTime = 0.5f;
        Frames(29);
        Assert.True(late);
        Frames(2);
        Assert.False(late);
    }

    [Fact]
    public void ClusterAndDigitalBulletsSpawnTheirCopies()
    {
        Go("Target", "Enemy");
        ProjectileCluster Cluster(bool onContact)
        {
            // Each cluster spawns 4 Pellets, and hasToInteract decides whether it waits for a
            // contact first.
            ProjectileCluster c = Go("Cluster").AddComponent<ProjectileCluster>();
            (c.clusterProjectile, c.Spawn, c.clusterAmount, c.hasToInteract) = (Engine.Prefab("Pellet"), c.gameObject, 4, onContact);
            return c;
        }
        // The first cluster spawns on its first frame. The contact one ignores Level and spawns
        // its 4 on touching Enemy, making 8.
        Cluster(false);
        ProjectileCluster mine = Cluster(true);
        Frames();
        Assert.Equal(4, Count("Pellet"));
        mine.SendMessage("OnTriggerEnter2D", Collider("Level"));
        Assert.Equal(4, Count("Pellet"));
        mine.SendMessage("OnTriggerEnter2D", Collider("Enemy"));
        Assert.Equal(8, Count("Pellet"));

        GameObject shot = Object.Instantiate(Bullet());
        shot.GetComponent<Projectile>().damage = 15;
        // The split copy is told apart by damage 7: none exists after two frames, and exactly one
        // exists after the third.
        DigitalBullet d = Go("Digital", "Untagged", shot).AddComponent<DigitalBullet>();
        (d.secondBullet, d.spawnTimeMax) = (Bullet(), 2);
        Frames(2);
        Assert.DoesNotContain(Shots, p => p.damage == 7);
        Frames();
        Assert.Single(Shots, p => p.damage == 7);
    }

    [Fact]
    public void EnemyIsHurtDiesAndShootsItsPellets()
    {
        Enemy e = Enemy();
        (e.deathTime, e.immuneTime, e.shotgun, e.splitAmount) = (0.5f, 0.1f, true, 3);
        // Each Damage is followed by frames so the hurt effect and death state can apply. The 0.1
        // s immuneTime has long passed before the second hit, which comes more than 60 frames
        // later.
        Frames();
        e.Damage(20);
        Frames();
        Assert.Equal(30, e.health);
        Assert.Equal(1, Count("Hurt"));
        // With shotgun set, one Shoot yields splitAmount projectiles, 3 here, within 61 frames.
        e.Shoot();
        Frames(61);
        Assert.Equal(3, Shots.Length);
        // Another 30 damage takes health from 30 to 0: the enemy is marked dead, the animator flag
        // is set and the extra sprites are hidden.
        e.Damage(30);
        Frames(2);
        Assert.True(e.dead && e.animator.GetBool("dead") && !e.extraSprites.activeSelf);
        // Thirty frames after the fatal hit, no Death effect has spawned yet. One extra 0.1 s
        // frame spawns it, and the frame after that removes the enemy.
        Frames(28);
        Assert.Equal(0, Count("Death"));
        Engine.Frame(0.1f);
        Assert.Equal(1, Count("Death"));
        Frames();
        Assert.False(e);
    }

    [Fact]
    public void TargetingAimsAtTheNearerPlayerAndShootsOnlyInRange()
    {
        Enemy e = Enemy();
        Targeting t = e.gameObject.AddComponent<Targeting>();
        (t.E, t.enemyArrow, t.tempTarget) = (e, e.enemyArrow, Go("Temp"));
        GameObject local = Go("Local", "localPlayer", null, 5f), remote = Go("Remote", "remotePlayer", null, -10f);
        Frames(2);
        // Local at 5 is nearer than remote at -10. With the target on the right, both scales stay
        // at 1, and shootTime stays below 0.1 while in range.
        Assert.Same(local.transform, t.player);
        Near(Quaternion.AngleAxis(Mathf.Atan2(0.475f, 5f) * Mathf.Rad2Deg - 90f, Vector3.forward).z, e.enemyArrow.transform.rotation.z);
        Assert.Equal((1f, 1f), (e.extraSprites.transform.localScale.x, e.enemyArrow.transform.localScale.y));
        Assert.True(e.shootTime < 0.1f);
        // About 28.3 against 42.4 still picks local, but out of range shootTime stays at
        // shootTimeMax.
        local.transform.position = new Vector3(20f, -20f, 0f);
        remote.transform.position = new Vector3(-30f, 30f, 0f);
        e.shootTime = e.shootTimeMax;
        Frames(2);
        Assert.Same(local.transform, t.player);
        Assert.Equal(e.shootTimeMax, e.shootTime);
    }

    [Fact]
    public void TurretTurnsWithinItsArcAndFiresOncePerCycleInRange()
    {
        TurretScript turret = Go("Turret").AddComponent<TurretScript>();
        turret.gun = turret.bulletSpawn = Go("Gun", "Untagged", turret.gameObject).transform;
        (turret.projectile, turret.shootDelay, turret.timeBetweenProjectiles, turret.canShoot) = (Engine.Prefab("Shell"), 0.5f, 1f, true);
        turret.target = Go("Target", "Untagged", null, 0f, -3f).transform;
        // With the target 3 below, after 180 frames the gun's rotation z component is 0. Two
        // Shells are out, given a shootDelay of 0.5 and 1 s between shots.
        Frames(180);
        Near(0f, turret.gun.rotation.z);
        Assert.Equal(2, Count("Shell"));
        // With the target straight above, the gun's turn stops at 85° and no Shell follows within
        // 180 frames.
        turret.target.position = new Vector3(0f, 9f, 0f);
        Frames(60);
        Near(Quaternion.Euler(0f, 0f, 85f).z, turret.gun.rotation.z);
        Frames(180);
        Assert.Equal(2, Count("Shell"));
    }

    [Fact]
    public void SpawnerAndGeneratorPlaceTheirObjects()
    {
        EnemySpawner spawner = Go("Spawner", "Untagged", null, 3f, 3f).AddComponent<EnemySpawner>();
        spawner.selectedEnemies = new[] { Engine.Prefab("Slime"), Engine.Prefab("Bat") };
        GeneratorScript generator = Go("Generator").AddComponent<GeneratorScript>();
        generator.startingRooms = new[] { Engine.Prefab("Room") };
        // Nothing spawns by frame 295. By frame 305 one Slime and one Bat exist, and every clone
        // lies within 0.75 of the spawner at (3, 3).
        Frames(295);
        Assert.Equal((0, 0), (Count("Slime"), Count("Bat")));
        Frames(10);
        Assert.Equal((1, 1), (Count("Slime"), Count("Bat")));
        Assert.All(Engine.SceneObjects.Where(g => g.name.EndsWith("(Clone)") && g.name != "Room(Clone)"),
            g => Assert.True(Vector3.Distance(g.transform.position, spawner.transform.position) <= 0.75f));
        // The generator records exactly one room, a clone of its starting room at the origin.
        GameObject room = Assert.Single(generator.rooms);
        Assert.Equal(("Room(Clone)", 0f), (room.name, Vector3.Distance(room.transform.position, Vector3.zero)));
    }

    [Fact]
    public void PlatformsFallShieldsSparkAndContactsAreIgnored()
    {
        GameObject platform = Go("Platform");
        FallingPlatform fall = platform.AddComponent<FallingPlatform>();
        fall.rb = platform.AddComponent<Rigidbody2D>();
        (fall.fallTime, fall.destroyTime) = (0.5f, 1f);
        // All three constraints start frozen, and the fall clears only FreezePositionY.
        fall.rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        platform.SendMessage("OnCollisionEnter2D", new Collision2D(Collider("localPlayer")));
        // The 0.5 s fallTime passes between frame 29 and frame 31. Ninety frames in all, 1.5 s,
        // remove the platform, covering fallTime plus destroyTime.
        Frames(29);
        Assert.True(fall.rb.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY));
        Frames(2);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, fall.rb.constraints);
        Frames(59);
        Assert.False(platform);

        GameObject wall = Go("Wall");
        wall.AddComponent<IgnoreCollision>();
        Collider2D wallBody = wall.AddComponent<Collider2D>(), player = Collider("Player"), other = Collider("Untagged");
        // Only the Player-tagged collider ends up ignored against the wall body.
        wall.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        wall.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        Assert.Equal((true, false), (Physics2D.GetIgnoreCollision(player, wallBody), Physics2D.GetIgnoreCollision(other, wallBody)));

        AbilityScript shield = Go("Shield").AddComponent<AbilityScript>();
        shield.collisionParticle = Engine.Prefab("Spark");
        // Of the two projectile tags, only one raises a Spark.
        shield.SendMessage("OnTriggerEnter2D", Collider("PlayerProjectile"));
        shield.SendMessage("OnTriggerEnter2D", Collider("EnemyProjectile"));
        Assert.Equal(1, Count("Spark"));
    }

    [Fact]
    public void CameraFollowsWithLookAheadAndLayersScrollByDepth()
    {
        Camera();
        GameObject view = GameObject.FindGameObjectWithTag("MainCamera");
        view.transform.position = new Vector3(0f, 0f, -10f);
        GameObject layer = Go("Layer");
        layer.transform.position = new Vector3(0f, 1f, 2f);
        Parallax parallax = view.AddComponent<Parallax>();
        parallax.backgrounds = new[] { layer.transform };
        // The first frame records where the camera starts. A 1-unit camera move then shifts the
        // depth-2 layer by 2/60 in one frame and by 2 after 600 frames, while y stays unchanged.
        Frames();
        view.transform.position = new Vector3(1f, 0f, -10f);
        Frames();
        Near(2f / 60f, layer.transform.position.x);
        Frames(600);
        Near(2f, layer.transform.position.x);
        Assert.Equal(1f, layer.transform.position.y);

        Transform target = Go("Target").transform;
        SmoothCamera follow = view.AddComponent<SmoothCamera>();
        (follow.target, follow.damping) = (target, 0.1f);
        // The target moves 0.2 per frame for 60 frames and the view ends more than 1 unit ahead of
        // it. It then settles on the target within 900 frames, keeping z at -10.
        Frames();
        for (int i = 0; i < 60; i++)
        {
            target.position += new Vector3(0.2f, 0f, 0f);
            Frames();
        }
        Assert.True(view.transform.position.x > target.position.x + 1f);
        Frames(900);
        Near(target.position.x, view.transform.position.x);
        Near(-10f, view.transform.position.z);
    }

    [Fact]
    public void EffectsRemoveThemselvesStepsRaiseDustAndPopupsShow()
    {
        // DestroyTime is gone after one frame. ParticleDelete survives that frame and is gone
        // within 30 more.
        Go("Timed").AddComponent<DestroyTime>();
        Go("Puff").AddComponent<ParticleDelete>();
        Frames();
        Assert.Equal((0, 1), (Count("Timed"), Count("Puff")));
        Frames(30);
        Assert.Equal(0, Count("Puff"));

        GameObject walker = Go("Walker");
        // Unity defers Awake for components added to an inactive object until it activates, so
        // these fields are set before Footsteps starts.
        walker.SetActive(false);
        Footsteps steps = walker.AddComponent<Footsteps>();
        (steps.footstepParticles, steps.feet) = (Engine.Prefab("Dust"), Go("Feet", "Untagged", walker, 0f, -1f).transform);
        AudioSource sound = Go("Sound", "Untagged", walker).AddComponent<AudioSource>();
        walker.SetActive(true);
        // One step spawns Dust at the feet, at y -1, and plays the child AudioSource.
        walker.SendMessage("OnFootStep", null);
        Assert.Equal(-1f, GameObject.Find("Dust(Clone)").transform.position.y);
        Assert.True(sound.isPlaying);

        Camera();
        GameObject canvas = Go("Canvas", "Untagged", null, 640f, 360f);
        GameObject prefab = Engine.Prefab("TextParent");
        GameObject label = Go("Label", "Untagged", prefab);
        Animator clip = label.AddComponent<Animator>();
        clip.clip = new AnimationClip { length = 1f };
        label.AddComponent<Text>();
        prefab.AddComponent<FloatingText>().animator = clip;
        // The popup that appears is a clone of this registered TextParent prefab.
        Resources.Register("Prefabs/TextParent", prefab);
        FloatingTextController.Initialize();
        FloatingTextController.CreatePopupText("12", Go("Hit", "Untagged", null, 2f).transform);
        GameObject popup = GameObject.Find("TextParent(Clone)");
        Assert.Equal("12", popup.GetComponentInChildren<Text>().text);
        Assert.Same(canvas.transform, popup.transform.parent);
        // The popup hangs under the Canvas within 64 units of (784, 360). It survives 59 frames
        // but not 61, matching the clip length of 1 s.
        Assert.True(Vector3.Distance(new Vector3(784f, 360f, 0f), popup.transform.position) < 64f);
        Frames(59);
        Assert.True(popup);
        Frames(2);
        Assert.False(popup);
    }
}
