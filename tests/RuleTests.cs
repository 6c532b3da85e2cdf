/*
 * Checks single game rules: reload arithmetic, which contacts destroy a projectile, enemy firing
 * cadence, weapon rotation and target choice. Each test builds objects with the SceneTest helpers,
 * advances the scene with Frames and reads fields or object liveness back. Local functions reset
 * the shared objects for each case, so one scene serves several asserts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    [Fact]
    public void ReloadTopsUpFromAFullOrPartReserveAndEmptiesAShortOne()
    {
        Weapon w = Gun(Go("Stand"), false);
        w.reloadTime = 0.1f;
        // Each Reload case below sets a magazine size of 6 plus the loaded and reserve counts. Ten
        // frames comfortably outlast the 0.1 s reloadTime.
        Frames();
        (int, int) Reload(int loaded, int reserve)
        {
            (w.ammoUseMax, w.ammoUse, w.ammoRes, w.ammo) = (6, loaded, reserve, reserve + 6);
            w.StartCoroutine(w.Reload());
            Frames(10);
            return (w.ammoUse, w.ammoRes);
        }
        // Trace: 2 loaded with 18 in reserve needs 4 to reach 6, leaving 14. With 5 in reserve, 4
        // still move, leaving 1. With only 3, all go in, giving 5 and an empty reserve.
        Assert.Equal((6, 14), Reload(2, 18));
        Assert.Equal((6, 1), Reload(2, 5));
        Assert.Equal((5, 0), Reload(2, 3));
    }

    [Fact]
    public void ProjectilesAreSparedOrDestroyedByTagAndPierce()
    {
        Go("Target", "Enemy");
        bool Survives(bool friendly, bool pierce, string tag, bool ignoreWalls = false)
        {
            // Survives reports whether the shot still exists one frame after a single trigger
            // contact. Returning the GameObject relies on Unity's implicit bool, which is false
            // once the object is destroyed.
            GameObject shot = Object.Instantiate(Bullet(friendly));
            (shot.GetComponent<Projectile>().canPierce, shot.GetComponent<Projectile>().ignoreWalls) = (pierce, ignoreWalls);
            shot.SendMessage("OnTriggerEnter2D", Collider(tag));
            Frames();
            return shot;
        }
        // Friendly shots pass localPlayer, and pass Level only with ignoreWalls. Without pierce,
        // Level and Enemy end them; pierce carries them through Enemy and Ground but not Level.
        // Hostile shots pass Enemy and stop at localPlayer; with pierce they pass Player, but
        // Ground ends them.
        Assert.True(Survives(true, false, "localPlayer"));
        Assert.True(Survives(true, false, "Level", true));
        Assert.False(Survives(true, false, "Level"));
        Assert.False(Survives(true, false, "Enemy"));
        Assert.True(Survives(true, true, "Enemy"));
        Assert.True(Survives(true, true, "Ground"));
        Assert.False(Survives(true, true, "Level"));
        Assert.True(Survives(false, false, "Enemy"));
        Assert.False(Survives(false, false, "localPlayer"));
        Assert.True(Survives(false, true, "Player"));
        Assert.False(Survives(false, true, "Ground"));
    }

    [Fact]
    public void EnemyShootsOnlyOnAFullCooldownAfterAOneSecondWindUp()
    {
        Enemy e = Enemy();
        Frames();
        // With shootTime at zero, a Shoot call produces nothing for 90 frames, and a second call
        // leaves shootTime at zero.
        e.shootTime = 0f;
        e.Shoot();
        Frames(90);
        Assert.Empty(Shots);
        e.Shoot();
        Assert.Equal(0f, e.shootTime);
        // After 30 more frames, a Shoot call fires exactly once, between 29 and 31 frames later.
        Frames(30);
        e.Shoot();
        Frames(29);
        Assert.Empty(Shots);
        Frames(2);
        Assert.Single(Shots);
        Frames(60);
        e.Shoot();
        // Clearing canShoot right after the next Shoot call keeps the count at one for 70 frames.
        e.canShoot = false;
        Frames(70);
        Assert.Single(Shots);
    }

    [Fact]
    public void WeaponManagerRotatesLeftAndActivatesOnlyTheFirst()
    {
        GameObject a = Go("A"), b = Go("B"), c = Go("C");
        WeaponManager wm = Go("Holder").AddComponent<WeaponManager>();
        wm.weapons = new List<GameObject> { a, b, c };
        // The first frame rotates the list once to the left, giving b c a, and only the new head b
        // is active.
        Frames();
        Assert.Equal(new[] { b, c, a }, wm.weapons);
        Assert.Equal(new[] { false, true, false }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
        // Click takes two frames. Pressing q rotates the list again, so c becomes the head and the
        // only active weapon.
        Click("q");
        Assert.Equal(new[] { c, a, b }, wm.weapons);
        Assert.Equal(new[] { false, false, true }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
        // With a single weapon left, pressing q leaves the list unchanged.
        wm.weapons.RemoveRange(1, 2);
        Click("q");
        Assert.Equal(new[] { c }, wm.weapons);
    }

    [Fact]
    public void TargetingTakesTheNearerPlayerAndTheFallbackOnATie()
    {
        Enemy e = Enemy();
        Targeting t = e.gameObject.AddComponent<Targeting>();
        (t.E, t.enemyArrow, t.tempTarget) = (e, e.enemyArrow, Go("Temp"));
        GameObject local = Go("Local", "localPlayer"), remote = Go("Remote", "remotePlayer");
        // Aim places both players while the enemy stays at the origin, waits two frames and
        // returns the chosen transform.
        Transform Aim(float lx, float ly, float rx, float ry)
        {
            local.transform.position = new Vector3(lx, ly, 0f);
            remote.transform.position = new Vector3(rx, ry, 0f);
            Frames(2);
            return t.player;
        }
        // Distances: 3 against 6 picks local; 6 against about 2.83 picks remote; 6 against 6 is a
        // tie and yields tempTarget.
        Assert.Same(local.transform, Aim(3f, 0f, 0f, -6f));
        Assert.Same(remote.transform, Aim(6f, 0f, -2f, -2f));
        Assert.Same(t.tempTarget.transform, Aim(6f, 0f, 0f, -6f));
    }
}
