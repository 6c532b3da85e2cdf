/*
 * Builds players, weapons, a pedestal and the colour screen, presses keys and buttons through
 * Input, and steps frames. The tests then check movement, aiming and animator flags, colour
 * previews and their PlayerPrefs copies, each firing mode, ammo and reloads, and damage. Dressed
 * and ColourScreen wire script fields the way the scene wires them. Armed gives each firing test a
 * gun in the weapon holder. Hold keeps the left button down for a given number of frames, then
 * idles. Shots counts the projectiles made so far, so the firing tests compare running totals.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// The scarf and body SpriteRenderers sit on two further objects created with g as Go's third
    /// argument.
    /// </summary>
    static Player Dressed(string name, string tag = "Untagged")
    {
        GameObject g = Go(name, tag);
        Player p = g.AddComponent<Player>();
        p.scarf = Go("Scarf", "Untagged", g).AddComponent<SpriteRenderer>();
        p.playerSprite = Go("Sprite", "Untagged", g).AddComponent<SpriteRenderer>();
        return p;
    }

    /// <summary>The colour screen with its swatches and texts wired as the scene wires them.</summary>
    protected static CharacterColorScript ColourScreen(Player preview)
    {
        CharacterColorScript c = Go("Colours").AddComponent<CharacterColorScript>();
        c.player = preview;
        // Each public Image or Text field gets a new component on an object named after the field.
        // A new field of either type is therefore wired with no change here.
        foreach (FieldInfo f in typeof(CharacterColorScript).GetFields().Where(f => f.FieldType == typeof(Image) || f.FieldType == typeof(Text)))
        {
            GameObject g = Go(f.Name);
            f.SetValue(c, f.FieldType == typeof(Image) ? g.AddComponent<Image>() : (object)g.AddComponent<Text>());
        }
        return c;
    }

    [Fact]
    public void ColoursArePreviewedStoredAndRestored()
    {
        // GetFields without flags also returns the public static fields, and a null target sets
        // them. Every stored colour therefore starts at 255, whatever earlier tests left.
        foreach (FieldInfo f in typeof(CharacterColors).GetFields())
        {
            f.SetValue(null, 255f);
        }
        Player preview = Dressed("Preview");
        preview.liveColors = true;
        CharacterColorScript c = ColourScreen(preview);
        Frames();
        c.ScarfG(128f);
        c.ScarfB(0f);
        c.PlayerR(51f);
        Frames(2);
        // Scarf channels R, G, B, A are 255, 128, 0, 255, shown as whole numbers.
        Assert.Equal(("255, 128, 0, 255", "128"), (c.scarfRGBAText.text, c.scarfGText.text));
        // The green swatch holds only its channel scaled to 0 to 1. Its alpha is left at 255.
        Assert.Equal(new Color(0f, 128 / 255f, 0f, 255f), c.scarfGDisplay.color);
        // The live preview divides each channel by 255: (255, 128, 0, 255) gives (1, 0.502, 0, 1),
        // and PlayerR 51 gives 0.2.
        Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), preview.scarf.color);
        Assert.Equal(new Color(0.2f, 1f, 1f, 1f), preview.playerSprite.color);
        c.SetColours();
        Assert.Equal((128f, 128f), (CharacterColors.scarfG, PlayerPrefs.GetFloat("ScarfG")));
        // A player that is not previewing picks up the saved colours when it starts.
        Player plain = Dressed("Plain");
        Frames();
        Assert.Equal(new Color(0.2f, 1f, 1f, 1f), plain.playerSprite.color);
        // The static value is put back to 255, yet the new screen shows 128, so it loads scarfG
        // from PlayerPrefs.
        CharacterColors.scarfG = 255f;
        CharacterColorScript later = ColourScreen(preview);
        Frames();
        Assert.Equal(128f, later.scarfG);
    }

    [Fact]
    public void ColourScreenRoundsWhatItShowsHalvesToEven()
    {
        // Shown numbers round half to even: 127.5 and 128.5 both become 128, 0.4 becomes 0 and
        // 254.6 becomes 255.
        CharacterColorScript c = ColourScreen(Dressed("Preview"));
        Frames();
        c.ScarfR(127.5f);
        c.ScarfG(128.5f);
        c.ScarfB(0.4f);
        c.ScarfA(254.6f);
        Frames();
        Assert.Equal("128, 128, 0, 255", c.scarfRGBAText.text);
        // The single-channel swatch uses the rounded 128, while the RGBA swatch keeps the
        // unrounded 127.5.
        Near(128 / 255f, c.scarfRDisplay.color.r);
        Near(127.5f / 255f, c.scarfRGBADisplay.color.r);
    }

    [Fact]
    public void PlayerWalksRunsJumpsAndAims()
    {
        PlayerControls pc = Player();
        GameObject feet = Go("Feet", "Untagged", pc.gameObject);
        feet.AddComponent<GroundCheck>().pc = pc;
        Collider2D ground = Collider("Ground");
        SpriteRenderer held = Go("Held", "Untagged", Holder).AddComponent<SpriteRenderer>();
        feet.SendMessage("OnTriggerEnter2D", ground);
        // Step gives the x distance moved during one frame.
        float Step()
        {
            float x = pc.transform.position.x;
            Frames();
            return pc.transform.position.x - x;
        }
        // The mouse sits at the right edge, so the player aims the way it walks and runs.
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f, 0f);
        Input.Press("d");
        Frames(3);
        Near(0.05f, Step());
        Assert.True(pc.animator.GetBool("isRun"));
        Assert.Equal((1f, 11), (pc.pa.flippedObject.localScale.x, held.sortingOrder));
        // With the mouse behind the player, it walks more slowly (0.04 a frame), turns to scale -1
        // and draws the held sprite at order 8.
        Input.mousePosition = new Vector3(0f, Screen.height / 2f, 0f);
        Frames(3);
        Near(0.04f, Step());
        Assert.Equal((true, false), (pc.animator.GetBool("isWalk"), pc.animator.GetBool("isRun")));
        Assert.Equal((-1f, 8), (pc.pa.flippedObject.localScale.x, held.sortingOrder));
        Input.Release("d");
        Input.Press("a");
        Frames(3);
        Near(-0.05f, Step());
        Input.Release("a");
        Frames(2);
        Assert.True(pc.animator.GetBool("isIdle"));

        // The mouse is put 3 units straight above the arm, so the arm must turn 90 degrees about
        // z. Only the z components are compared.
        Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(pc.pa.transform.position + new Vector3(0f, 3f, 0f));
        Frames();
        Near(Quaternion.Euler(0f, 0f, 90f).z, pc.pa.transform.rotation.z);

        Click("space");
        Assert.Equal(2 * pc.jumpForce, pc.rb.velocity.y);
        // After leaving the ground, one air jump remains. It gives the full jump velocity and uses
        // up jumpCount.
        feet.SendMessage("OnTriggerExit2D", ground);
        pc.rb.velocity = Vector2Zero;
        Click("space");
        Assert.Equal((2 * pc.jumpForce, 0), (pc.rb.velocity.y, pc.jumpCount));
        pc.rb.velocity = Vector2Zero;
        // With no jumps left, the press does nothing, the velocity stays 0 and the falling flag is
        // set.
        Click("space");
        Frames();
        Assert.Equal(0f, pc.rb.velocity.y);
        Assert.True(pc.animator.GetBool("isFalling"));
    }

    static readonly Vector2 Vector2Zero = new Vector2(0f, 0f);

    [Fact]
    public void PedestalHandsOverItsWeaponAndQSwitches()
    {
        PlayerControls pc = Player();
        GameObject stand = Go("Pedestal", "Untagged", null, 2f);
        Pedestal p = stand.AddComponent<Pedestal>();
        p.animator = stand.AddComponent<Animator>();
        p.highlight = Go("Highlight", "Untagged", stand);
        p.hasItem = true;
        Weapon gun = Gun(stand, false);
        Frames();
        Assert.False(p.highlight.activeSelf);
        stand.SendMessage("OnTriggerEnter2D", pc.GetComponent<Collider2D>());
        Assert.True(p.highlight.activeSelf);
        // E hands the gun to the holder. It becomes the weapon manager's only entry, the pedestal
        // opens and the highlight is destroyed, so it converts to false.
        Click("e");
        WeaponManager wm = Holder.GetComponent<WeaponManager>();
        Assert.Same(Holder.transform, gun.transform.parent);
        Assert.Equal(new[] { gun.gameObject }, wm.weapons);
        Assert.True(p.isOpen && p.animator.GetBool("isOpen") && !p.highlight);

        // A gun added under the holder goes to the front of the list and is the only active one. Q
        // moves the front gun to the back and swaps which one is active.
        Weapon second = Gun(Holder, true, "Second");
        Frames(2);
        Assert.Equal(new[] { second.gameObject, gun.gameObject }, wm.weapons);
        Assert.Equal((true, false), (second.gameObject.activeSelf, gun.gameObject.activeSelf));
        Click("q");
        Assert.Equal(new[] { gun.gameObject, second.gameObject }, wm.weapons);
        Assert.Equal((false, true), (second.gameObject.activeSelf, gun.gameObject.activeSelf));
    }

    static Weapon Armed()
    {
        Player();
        Weapon w = Gun(Holder);
        Frames();
        return w;
    }

    /// <summary>
    /// The 40 frames after release let delayed shots finish before the caller counts Shots.
    /// </summary>
    static void Hold(int frames)
    {
        Input.Press("mouse 0");
        Frames(frames);
        Input.Release("mouse 0");
        Frames(40);
    }

    [Fact]
    public void SemiAutoShotgunAndRailgunFireAndArmTheirProjectiles()
    {
        Weapon w = Armed();
        w.projectileColor = Color.blue;
        w.projectileSpeed = 30f;
        w.pierce = true;
        // Semi fires once per pull however long it is held. The projectile carries the weapon's
        // damage, speed, colour and pierce, and one round is used (10 to 9).
        Hold(60);
        Projectile shot = Assert.Single(Shots);
        Assert.Equal((10, 30f, Color.blue, true), (shot.damage, shot.speed, shot.GetComponent<SpriteRenderer>().color, shot.canPierce));
        Assert.Equal(9, w.ammoUse);
        (w.semi, w.auto) = (false, true);
        // Auto held for 60 frames adds two shots, for 3 in all and 7 rounds left.
        Hold(60);
        Assert.Equal((3, 7), (Shots.Length, w.ammoUse));
        (w.auto, w.semi, w.shotgun, w.projectileAmount) = (false, true, true, 4);
        // One shotgun pull fires projectileAmount pellets (4 here) for a single round.
        Hold(1);
        Assert.Equal((7, 6), (Shots.Length, w.ammoUse));
        (w.shotgun, w.railgun, w.damage) = (false, true, 25);
        // A railgun shot uses one round and carries the weapon's damage of 25.
        Hold(1);
        Assert.Equal((8, 5), (Shots.Length, w.ammoUse));
        Assert.Equal(25, Shots.Last().damage);
    }

    [Fact]
    public void OnePullOfABurstFiresBurstAmountShots()
    {
        Weapon w = Armed();
        (w.burst, w.burstAmount, w.burstDelay) = (true, 3, 0.05f);
        // One pull fires burstAmount shots and uses a round for each: 10 - 3 = 7.
        Hold(1);
        Assert.Equal((3, 7), (Shots.Length, w.ammoUse));
        (w.semi, w.auto) = (false, true);
        Hold(1);
        Assert.Equal((6, 4), (Shots.Length, w.ammoUse));
    }

    [Fact]
    public void ChargedShotCarriesTheMultipliedDamageCappedAtFourTimes()
    {
        Weapon w = Armed();
        (w.semi, w.charged, w.chargeTimeMax) = (false, true, 2f);
        // A 60-frame hold fires nothing. Each hold then multiplies the damage of 10 without
        // changing w.damage: 130 frames give 20, and 310 frames give 40, which is the fourfold cap
        // even though chargeTimeMax is 5.
        Hold(60);
        Assert.Empty(Shots);
        Hold(130);
        Assert.Equal((20, 10), (Assert.Single(Shots).damage, w.damage));
        w.chargeTimeMax = 5f;
        Hold(310);
        Assert.Equal(40, Shots.Last().damage);
    }

    [Fact]
    public void EmptyMagazineStopsFiringAndReloadsFromReserveWithTheHud()
    {
        Weapon w = Armed();
        GameManager hud = Go("GameManager").AddComponent<GameManager>();
        hud.weaponHolder = Holder;
        (hud.ReserveText, hud.AmmoText, hud.WeaponNameText) = (Go("R").AddComponent<Text>(), Go("A").AddComponent<Text>(), Go("N").AddComponent<Text>());
        (w.ammoUseMax, w.ammoUse, w.ammo, w.ammoRes, w.reloadTime) = (2, 2, 5, 3, 1f);
        // The magazine holds 2 of 2, the reserve 3 and the reload takes 1 second. Two single shots
        // empty the magazine, and the HUD shows reserve 3, magazine 0 and the gun's name.
        Hold(1);
        Hold(1);
        Assert.Equal(("3", "0", "Gun"), (hud.ReserveText.text, hud.AmmoText.text, hud.WeaponNameText.text));
        // Holding the trigger on an empty magazine fires nothing more and starts a reload.
        Input.Press("mouse 0");
        Frames(59);
        Assert.Equal((2, 0, true), (Shots.Length, w.ammoUse, w.reloading));
        Input.Release("mouse 0");
        Frames(3);
        // The reload moves 2 rounds from the reserve: 3 becomes 1, and the magazine refills to 2.
        Assert.Equal(("1", "2"), (hud.ReserveText.text, hud.AmmoText.text));
        Hold(1);
        // After one more shot, R refills from the last reserve round: 1 + 1 = 2 in the magazine, 0
        // in reserve.
        Click("r");
        Frames(60);
        Assert.Equal((2, 0), (w.ammoUse, w.ammoRes));
    }

    [Fact]
    public void DamageSkipsImmunePlayersAndTheKillZoneEndsTheScene()
    {
        Player p = Dressed("Player", "localPlayer");
        Collider2D body = p.gameObject.AddComponent<Collider2D>();
        Frames();
        // Health 100 minus 30 gives 70, and the immune hit is skipped.
        p.Damage(30);
        p.immune = true;
        p.Damage(30);
        Assert.Equal(70, p.health);
        // The kill zone deals 100000 damage at once.
        Go("KillZone").AddComponent<Kill>().SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(70 - 100000, p.health);
        // A frame later, build index 0 is requested and the player is destroyed.
        Frames();
        Assert.Equal(0, SceneManager.requestedScene);
        Assert.False(p);
    }
}
