/*
 * Drives one player weapon: each frame it either follows the tagged weapon holder while held or
 * sits on the pedestal sorting layer, and it fires projectiles from mouse input. Update handles
 * pickup, ammo clamps, reload input and registration with the parent WeaponManager, then calls
 * Attack whenever the weapon's own canShoot flag is set. Attack chooses a fire mode (charged
 * before auto before semi) and starts InstantiateProjectile, which clears the parent
 * PlayerControls' canShoot flag until its delays finish, so Attack starts no other shot until
 * then. Ammo is split into the total ammo, the magazine ammoUse and the reserve ammoRes, which
 * Start and the Reload coroutine recompute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DatabaseControl;

public class Weapon : MonoBehaviour
{
    public string weaponName = string.Empty;

    //bool
    [Header ("Type (burst also requires either semi or auto)")]
    public bool burst, auto, semi, shotgun, charged, railgun, pierce;

    //int
    public int type;

    //float
    public float projectileDelay, reloadTime;
    /// <summary>
    /// True while Reload is waiting; both reload triggers in Update check it so a second reload
    /// cannot start.
    /// </summary>
    public bool reloading;
    /// <summary>
    /// Seconds waited after each shot of a burst inside InstantiateProjectile, so it also stretches
    /// how long pc.canShoot stays false.
    /// </summary>
    public float burstDelay;
    
    [Header ("Shooting")]
    [Header ("Delays:")]
    public float timeBetweenProjectiles = 0.5f;

    [Header ("Stats:")]
    public float chargeTime, chargeTimeMax ;
    /// <summary>
    /// Upper bound on shots per burst; the burst loop ends early once the magazine is empty.
    /// </summary>
    public int burstAmount;
    /// <summary>
    /// saveDamage keeps the base damage taken in Start, so damage multiplied by a charged shot can
    /// be put back after firing.
    /// </summary>
    public int damage, saveDamage;
    /// <summary>
    /// Each projectile is turned about Z by a random angle between -aimSpread and aimSpread
    /// degrees.
    /// </summary>
    public float aimSpread;
    /// <summary>
    /// damageSpread uses the int overload of Random.Range, whose upper bound is exclusive: with
    /// damageSpreadAmount 3 it is one of -3 to 2, and with 0 it is 0.
    /// </summary>
    public int damageSpread, damageSpreadAmount;

    [Header ("Ammo:")]
    public int ammo, ammoMax;
    /// <summary>
    /// Rounds in the current magazine; every shot and every burst shot takes one.
    /// </summary>
    public int ammoUse;
    /// <summary>
    /// Magazine capacity that Start and Reload fill toward.
    /// </summary>
    public int ammoUseMax;
    /// <summary>
    /// Reserve, recomputed as ammo - ammoUse; Update clamps a negative value back to 0.
    /// </summary>
    public int ammoRes;

    [Header("Other")]
    public PlayerControls pc;
    /// <summary>
    /// Set from outside to pick the weapon up; while true Update reparents and snaps the weapon to
    /// the holder every frame.
    /// </summary>
    public bool holding;
    public bool inPedestal;
    /// <summary>
    /// Weapon-level gate for Attack, separate from pc.canShoot, which InstantiateProjectile toggles
    /// to pace shots.
    /// </summary>
    public bool canShoot;

    public AudioSource gunAudioSource;
    public AudioClip shootSound, chargeSound, reloadSound;
    public Sprite[] chargeSprites;
    public SpriteRenderer weaponSprite;
    public float projectileSpeed = 50;
    /// <summary>
    /// Projectiles spawned per shot; in a burst each shot spawns this many.
    /// </summary>
    public int projectileAmount = 1;

    public GameObject weaponHolder;
    public GameObject ProjectileSpawn, Projectile;
    /// <summary>
    /// The transform that gets reparented under the weapon holder and has its rotation and scale
    /// reset.
    /// </summary>
    public Transform Parent;
    public Color projectileColor = Color.white;
    public WeaponManager WM;

    // Start is called before the first frame update
    void Start()
    {
        // Fills the magazine and derives the reserve: ammoMax 30 with ammoUseMax 10 gives ammo 30,
        // ammoUse 10, ammoRes 20.
        ammo = ammoMax;
        ammoUse = ammoUseMax;
        ammoRes = ammo - ammoUse;
        saveDamage = damage;
    }

    /// <summary>
    /// Deactivating a GameObject stops its coroutines, so a weapon hidden by RefreshList mid-reload
    /// would otherwise come back with reloading set and shooting blocked.
    /// </summary>
    void OnEnable()
    {
        canShoot = true;
        reloading = false;
        GlitchFix();
    }
    void GlitchFix()
    {
        canShoot = true;
        reloading = false;
    }

    /// <summary>
    /// Plays the reload sound and blocks shooting for reloadTime, then refills the magazine in one
    /// of three ways depending on how the reserve compares with the magazine.
    /// </summary>
    public IEnumerator Reload()
    {
        reloading = true;
        canShoot = false;
        gunAudioSource.clip = reloadSound;
        gunAudioSource.Play();
        yield return new WaitForSeconds(reloadTime);
        // Reserve covers a full magazine: ammo 25, ammoUse 5, ammoUseMax 10, ammoRes 20 gives ammo
        // 20, ammoUse 10, ammoRes 10.
        if (ammoRes >= ammoUseMax)
        {
            ammo -= (ammoUseMax - ammoUse);
            ammoUse += (ammoUseMax - ammoUse);
            ammoRes = ammo - ammoUse;
        }

        else if (ammoRes < ammoUseMax && ammoRes > ammoUseMax - ammoUse)
        {
            // Reserve is below a full magazine but larger than the rounds missing: the magazine is
            // topped up exactly as in the first case.
            ammo -= (ammoUseMax - ammoUse);
            ammoUse += (ammoUseMax - ammoUse);
            ammoRes = ammo - ammoUse;
        }

        else
        {
            // Reserve cannot cover the missing rounds: ammo still drops by the gap, the whole
            // reserve moves into the magazine, and the reserve becomes 0.
            ammo -= (ammoUseMax - ammoUse);
            ammoUse += ammoRes;
            ammoRes = 0;
        }
        // Shooting is re-enabled and the reload sound cut only after the counts are final.
        reloading = false;
        canShoot = true;
        gunAudioSource.Stop();
    }

    void Update()
    {
        // Set the reference to the player/WeaponHolder
        pc = GetComponentInParent<PlayerControls>();
        // Looked up by tag every frame; if several objects carry the tag, only the one returned is
        // used.
        weaponHolder = GameObject.FindGameObjectWithTag("WeaponHolder");

        // If this weapon isn't in the Pedestals, set the layer to Default.
        if (inPedestal)
        {
            weaponSprite.sortingLayerName = "Pedestal";
            weaponSprite.sortingOrder = 0;
        }

        else if (!inPedestal)
        {
            weaponSprite.sortingLayerName = "Default";
            // Order 11 on Default places the weapon above sprites with lower order on that layer.
            weaponSprite.sortingOrder = 11;
        }

        // If this weapon/something from the computer updates holding to true,
        if (holding)
        {
            // Must not be in the pedestal.
            inPedestal = false;

            // Sets the Parent to have no parent, then set the weapon's parent to the weaponHolder.
            Parent.parent = null;
            // Clearing the parent first and then assigning the holder makes the holder the only
            // parent whatever the weapon was under before.
            Parent.parent = weaponHolder.transform;

            transform.position = weaponHolder.transform.position;
            transform.rotation = weaponHolder.transform.rotation;
            Parent.transform.rotation = weaponHolder.transform.rotation;

            // A negative Y scale, a vertical flip, is replaced with unit scale on all three axes.
            if (Parent.transform.localScale.y < 0)
            {
                Parent.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            // An empty magazine turns canShoot off, which stops Attack; only Reload, OnEnable or
            // GlitchFix turn it back on.
            if (ammoUse <= 0)
            {
                ammoUse = 0;
                canShoot = false;
            }

            if (ammoUse > ammoMax)
            {
                ammoUse = ammoMax;
            }


            // R reloads only when no reload is running, the magazine is not full and the reserve
            // has rounds.
            if (Input.GetKeyDown(KeyCode.R) && !reloading && ammoUse != ammoUseMax && ammoRes > 0)
            {
                StartCoroutine(Reload());
            }
            // Clicking the left button on an empty magazine reloads under the same reserve
            // condition; this check reads Mouse0 directly, not pc.fire.
            if (Input.GetKeyDown(KeyCode.Mouse0) && ammoUse == 0 && !reloading && ammoRes > 0)
            {
                StartCoroutine(Reload());
            }
            WM = GetComponentInParent<WeaponManager>();

            // On the first held frame the weapon adds itself to the manager's list, increments
            // weaponSwap and calls RefreshList once per weaponListSize, the count WeaponManager
            // stored in its last Update.
            if (!WM.weapons.Contains(this.gameObject))
            {
                WM.weapons.Add(this.gameObject);
                WM.weaponSwap++;
                for (int k = 0; k < WM.weaponListSize; k++)
                {
                    WM.RefreshList();
                }
            }

            if (ammoRes < 0)
            {
                ammoRes = 0;
            }
        }
        else
        {
            // Not held means on a pedestal, which switches the sprite layer on the next frame.
            inPedestal = true;
        }
        // Runs whether held or not; Attack itself returns early when no PlayerControls parent was
        // found.
        if (canShoot)
        {
            Attack();
        }
       
    }

    /// <summary>
    /// Clears pc.canShoot first so Attack starts nothing else, waits projectileDelay, spawns by
    /// mode, then waits timeBetweenProjectiles before allowing the next shot.
    /// </summary>
    public IEnumerator InstantiateProjectile()
    {
        pc.canShoot = false;
        yield return new WaitForSeconds(projectileDelay);

        //Bursts
        if (burst)
        {
            int i = 0;
            // A burst spends one round per shot, with burstDelay between shots, and stops at an
            // empty magazine.
            while(i < burstAmount && ammoUse > 0)
            {
                ammoUse--;
                // One damage roll per burst shot, shared by all projectiles of that shot.
                damageSpread = Random.Range(-damageSpreadAmount, damageSpreadAmount);

                for (int j = 0; j < projectileAmount; j++)
                {
                    GameObject projectile = Instantiate(Projectile, ProjectileSpawn.transform.position, ProjectileSpawn.transform.rotation);
                    // Rotate adds the random offset to the spawn rotation copied at instantiation.
                    projectile.transform.Rotate(0, 0, Random.Range(-aimSpread, aimSpread));
                    projectile.GetComponent<Projectile>().damage = damage + damageSpread;
                    projectile.GetComponent<Projectile>().speed = projectileSpeed;
                    projectile.GetComponent<SpriteRenderer>().color = projectileColor;
                    if (pierce)
                    {
                        projectile.GetComponent<Projectile>().canPierce = true;
                    }
                }

                yield return new WaitForSeconds(burstDelay);
                i++;
            }
        }

        //Shotguns
        else if (shotgun)
        {
            // Shotgun spends one round for all projectileAmount pellets, which share a single
            // damage roll.
            ammoUse--;
            damageSpread = Random.Range(-damageSpreadAmount, damageSpreadAmount);
            for (int k = 0; k < projectileAmount; k++)
            {
                GameObject projectile = Instantiate(Projectile, ProjectileSpawn.transform.position, ProjectileSpawn.transform.rotation);
                projectile.transform.Rotate(0, 0, Random.Range(-aimSpread, aimSpread));
                projectile.GetComponent<Projectile>().damage = damage + damageSpread;
                projectile.GetComponent<Projectile>().speed = projectileSpeed;
                projectile.GetComponent<SpriteRenderer>().color = projectileColor;
                if (pierce)
                {
                    projectile.GetComponent<Projectile>().canPierce = true;
                }
            }
        }
        else if (railgun)
        {
            // Railgun spends one round on one projectile with base damage and no damage spread or
            // speed assigned; the tag check and SendMessage act on the spawned projectile's own
            // transform.
            ammoUse--;
            GameObject projectile = Instantiate(Projectile, ProjectileSpawn.transform.position, ProjectileSpawn.transform.rotation);
            projectile.transform.Rotate(0, 0, Random.Range(-aimSpread, aimSpread));
            projectile.transform.GetComponent<Projectile>().damage = damage;
            projectile.transform.GetComponent<SpriteRenderer>().color = projectileColor;
            if (projectile.transform.CompareTag("Enemy"))
            {
                projectile.transform.SendMessage("Damage", damage);
                print("Sent " + damage + " damage to:" + projectile.transform.name);
            }

            else
            {
                print("Hit: " + projectile.transform.name);
            }
        }

        //Every other weapon
        else
        {
            // Every other weapon also spends one round per shot and spawns projectileAmount
            // projectiles with one shared damage roll.
            ammoUse--;
            damageSpread = Random.Range(-damageSpreadAmount, damageSpreadAmount);
            for (int k = 0; k < projectileAmount; k++)
            {
                GameObject projectile = Instantiate(Projectile, ProjectileSpawn.transform.position, ProjectileSpawn.transform.rotation);
                projectile.transform.Rotate(0, 0, Random.Range(-aimSpread, aimSpread));
                projectile.GetComponent<Projectile>().damage = damage + damageSpread;
                projectile.GetComponent<Projectile>().speed = projectileSpeed;
                projectile.GetComponent<SpriteRenderer>().color = projectileColor;
                if (pierce)
                {
                    projectile.GetComponent<Projectile>().canPierce = true;
                }
            }
        }

        // A charged volley carries the multiplied damage; the base damage is restored after it.
        if (charged)
        {
            damage = saveDamage;
        }
        
        yield return new WaitForSeconds(timeBetweenProjectiles);
        // Reopens the gate Attack checks; it lives on the parent PlayerControls, not on this
        // weapon.
        pc.canShoot = true;
    }

    /// <summary>
    /// Reads mouse button pc.fire and starts InstantiateProjectile according to the fire mode.
    /// </summary>
    public void Attack()
    {
        if (pc == null)
        {
            return;
        }
        // Charged weapon
        if (charged)
        {
           // Caps a charged shot at four times the damage held before the multiplier is applied.
           int maxDamage = damage * 4;

            if (Input.GetMouseButton(pc.fire))
            {
                if (pc.canShoot)
                {
                    // The charge sound starts once rather than restarting every frame.
                    if (gunAudioSource.clip != chargeSound || !gunAudioSource.isPlaying)
                    {
                        gunAudioSource.clip = chargeSound;
                        gunAudioSource.Play();
                    }
                    // Charge builds in seconds only while the button is held and pc.canShoot is
                    // true, clamped to chargeTimeMax.
                    chargeTime += 1 * Time.deltaTime;
                    if (chargeTime > chargeTimeMax)
                    {
                        chargeTime = chargeTimeMax;
                    }
                }
            }

            else if (Input.GetMouseButtonUp(pc.fire))
            {
                // An early release fires nothing and leaves chargeTime as it is, so the next hold
                // continues from there.
                if (chargeTime >= chargeTimeMax)
                {
                    gunAudioSource.Stop();
                    gunAudioSource.clip = shootSound;
                    gunAudioSource.Play();
                    // Firing needs chargeTime at its clamp, so the multiplier is
                    // RoundToInt(chargeTimeMax): base 10 with max 2.6 gives 10 * 3 = 30, under the
                    // cap of 40.
                    damage = damage * (Mathf.RoundToInt(chargeTime));
                    damage = Mathf.RoundToInt(damage);
                    if (damage > maxDamage)
                    {
                        damage = maxDamage;
                    }
                    StartCoroutine(InstantiateProjectile());
                    chargeTime = 0;
                    StartCoroutine(ChargeWait());
                }
            }
        }

        // Auto weapons
        else if (auto)
        {
            // Holding the button fires again as soon as pc.canShoot returns, so the rate comes
            // from projectileDelay, burst time and timeBetweenProjectiles.
            if (Input.GetMouseButton(pc.fire))
            {
                // Burst, shotgun and plain fire take the same steps here; InstantiateProjectile
                // chooses between them.
                if(burst)
                {
                    if (pc.canShoot)
                    {
                        // One coroutine fires the whole burst of burstAmount shots.
                        gunAudioSource.clip = shootSound;
                        gunAudioSource.Play();
                        StartCoroutine(InstantiateProjectile());
                    }
                }
                else if (shotgun)
                {
                    if (pc.canShoot)
                    {
                        gunAudioSource.clip = shootSound;
                        gunAudioSource.Play();
                        StartCoroutine(InstantiateProjectile());
                    }
                }
                else if (pc.canShoot)
                {
                    gunAudioSource.clip = shootSound;
                    gunAudioSource.Play();
                    StartCoroutine(InstantiateProjectile());
                }
            }
        }

        // Semi weapons (no holding trigger)
        else if (semi)
        {
            // One shot per press; a press while pc.canShoot is false is dropped rather than
            // queued.
            if (Input.GetMouseButtonDown(pc.fire))
            {
                if (burst)
                {
                    if (pc.canShoot)
                    {
                        gunAudioSource.clip = shootSound;
                        gunAudioSource.Play();
                        StartCoroutine(InstantiateProjectile());
                    }
                }
                else if (shotgun)
                {
                    if (pc.canShoot)
                    {
                        gunAudioSource.clip = shootSound;
                        gunAudioSource.Play();
                        StartCoroutine(InstantiateProjectile());
                    }
                }
                else if (pc.canShoot)
                {
                    gunAudioSource.clip = shootSound;
                    gunAudioSource.Play();
                    StartCoroutine(InstantiateProjectile());
                }
            }
        }
    }

    /// <summary>
    /// Yields for one second and changes no fields.
    /// </summary>
    public IEnumerator ChargeWait()
    {
        yield return new WaitForSeconds(1);
    }
}
