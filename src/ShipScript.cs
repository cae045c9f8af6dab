/*
 * Runs one ship unit: it applies the shield, engine and weapon levels to child objects, turns the
 * ship toward points with optional banking, tracks shield and hull points, and keeps a health bar
 * on screen. The class never moves the ship's position itself; setDestination only stores map and
 * plane targets plus an arrival callback, and destinationReached clears flying and reports back
 * through that callback. Update also calls destinationReached once a delay from waitSomeTime runs
 * out. Weapon commands and queries go to the WeaponPointScript on each weapon point of the current
 * weapon level, and to no other level. Damage drains the shield while it is up, then the hull; a
 * hull below zero, or a call to destroyShip, spawns an explosion and fires the destroyed callback
 * once, guarded by unitDestroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// Receives the ship, its start and final map cells, and whether arrival came from the waitSomeTime
/// delay rather than a direct destinationReached call.
/// </summary>
public delegate void ShipArrivalCallback(GameObject ship, int startX, int startY, int finalX, int finalY, bool fromWait);

/// <summary>
/// Receives the ship, whether it was flying, its start map cell, the x and z of its current
/// waypoint, and the killing enemy, which is null when destroyShip caused the loss.
/// </summary>
public delegate void ShipDestroyedCallback(GameObject ship, bool flying, int startX, int startY, float targetX, float targetZ, GameObject enemy);

[Serializable]
public class ShipScript : MonoBehaviour
{
    /// <summary>
    /// Current shield; setShield refills it to the level's maximum and FixedUpdate regenerates it.
    /// </summary>
    public float shieldPoints = 1000f;
    /// <summary>
    /// Indexed by shieldLevel - 1; an empty array gives the ship zero shield points and turns off
    /// regeneration.
    /// </summary>
    public float[] shieldMaxPoints;
    /// <summary>
    /// Points regained per second, indexed by shieldLevel - 1 like shieldMaxPoints.
    /// </summary>
    public float[] shieldRecoveryRate;
    /// <summary>
    /// Reset to hullMaxPoints in Awake; only a value below zero destroys the ship.
    /// </summary>
    public float hullPoints = 1000f;
    public float hullMaxPoints = 1000f;
    /// <summary>
    /// The levels are 1-based; each upgrade array is read at level - 1.
    /// </summary>
    public int shieldLevel = 1;
    public int weaponLevel = 1;
    public int engineLevel = 1;
    public int shieldMaxLevel = 3;
    public int weaponMaxLevel = 3;
    public int engineMaxLevel = 1;
    /// <summary>
    /// A null entry for the current level hides the shield object.
    /// </summary>
    public Material[] shieldMaterial;
    /// <summary>
    /// One model per engine level; setEngine shows only the entry for engineLevel.
    /// </summary>
    public GameObject[] engineUprades;
    public GameObject[] weaponUpgrades;
    public GameObject shield;
    public int price = 500;
    public int engineUpdateCost = 200;
    public int shieldUpdateCost = 100;
    public int weaponUpdateCost = 150;
    public bool hasHypedrive;
    public bool canFly;
    /// <summary>
    /// setEngine sets canFly once engineLevel reaches this value and never clears it.
    /// </summary>
    public int minEngineLevelForFlying = 5;
    public bool isBuildBase;
    public int type;
    public bool lookAtTarget = true;
    public GameObject lookAtTargetObject;
    public Texture2D commander;
    public bool rotateable;
    public bool sellable = true;
    public string wholePath;
    /// <summary>
    /// Set by setAggressor; while true, Update blinks posbiMarker.
    /// </summary>
    public bool isAggressor;
    public GameObject posbiMarker;
    /// <summary>
    /// Time since the marker last toggled; the toggle happens after 0.5 seconds.
    /// </summary>
    private float markerTimer;
    public bool enableBanking;
    public GameObject debris;
    /// <summary>
    /// Weapon mounts per level; only the current level's mounts are active and receive weapon
    /// calls.
    /// </summary>
    public GameObject[] weaponPointsLevel1;
    public GameObject[] weaponPointsLevel2;
    public GameObject[] weaponPointsLevel3;
    public GameObject explosion;
    public float weaponRange = 1f;
    public AudioClip soundEffektUnitSelected;
    public AudioClip soundEffektDestinationSet;
    public AudioClip soundEffektUnitKilledEnemy;
    /// <summary>
    /// True from setDestination until destinationReached; setDestination is ignored while it is
    /// set.
    /// </summary>
    public bool flying;
    /// <summary>
    /// Current waypoint in world space, kept at the ship's height; finalTarget is the end of the
    /// trip.
    /// </summary>
    public Vector3 target;
    public Vector3 finalTarget;
    /// <summary>
    /// Map cell of the final destination, passed to the arrival callback.
    /// </summary>
    private int finalDestMapX;
    private int finalDestMapY;
    public int startMapX;
    public int startMapY;
    /// <summary>
    /// Start and end rotations of the current turn; Update slerps between them.
    /// </summary>
    private Quaternion targetHeading;
    private Quaternion currentHeading;
    /// <summary>
    /// Turn progress from 0 to 1; starting at 2 means no turn runs until setHeading or
    /// setHeadingAngle sets it to 0.
    /// </summary>
    private float headingStartTime = 2f;
    private ShipArrivalCallback arrivalCallback;
    private ShipDestroyedCallback destroyedCallback;
    public GameObject hitPointTemplate;
    private GameObject hitPoint;
    public GUITexture hitPointFor;
    public GUITexture hitPointBack;
    /// <summary>
    /// Awake scales this by screen width over 1024, so a 2048-pixel-wide screen doubles the bar
    /// size.
    /// </summary>
    public float hitPointMultiplier = 1f;
    public bool slowedDown;
    public int slowDownValue = 1;
    public bool laurinDetector;
    private GameState gameState;
    private StatistikScript statistik;
    /// <summary>
    /// -1 means no pending wait; otherwise the time at which Update reports arrival with fromWait
    /// true.
    /// </summary>
    private float waitUntil = -1f;
    /// <summary>
    /// Peak roll in degrees during a turn, between -45 and 45, set by setHeading.
    /// </summary>
    private float banking;
    /// <summary>
    /// True only in frames in which a turn is in progress.
    /// </summary>
    public bool rotating;
    /// <summary>
    /// Starts at 1 so that the first FixedUpdate refreshes the health bar right away; afterwards
    /// the refresh runs every 0.3 seconds.
    /// </summary>
    private float fuTimer = 1f;
    /// <summary>
    /// Set by the FixedUpdate refresh when the shown shield or hull is below full; Update shows the
    /// bar only then.
    /// </summary>
    private bool displayHP;
    /// <summary>
    /// Makes the explosion and destroyed callback happen once, even when destroyShip and fatal
    /// damage both occur.
    /// </summary>
    private bool unitDestroyed;

    public virtual void setDestroyedCallback(ShipDestroyedCallback callback)
    {
        this.destroyedCallback = callback;
    }

    /// <summary>
    /// Ships that are not sellable are never marked; the first call shows the marker, and Update
    /// blinks it from then on.
    /// </summary>
    public virtual void setAggressor()
    {
        if (!this.sellable)
        {
            return;
        }

        if (!this.isAggressor && this.posbiMarker != null)
        {
            this.posbiMarker.SetActiveRecursively(true);
        }

        this.isAggressor = true;
    }

    public virtual void slowDown(int value)
    {
        this.slowedDown = true;
        this.slowDownValue = value;
    }

    /// <summary>
    /// Plane coordinates map to world x and z at the ship's current height, so the ship never
    /// climbs or dives.
    /// </summary>
    public virtual void setDestination(int startX, int startY, int finalX, int finalY, float planeX, float planeY, float planeFinalX, float planeFinalY, ShipArrivalCallback callback)
    {
        if (this.flying)
        {
            return;
        }

        this.finalDestMapX = finalX;
        this.finalDestMapY = finalY;
        this.finalTarget = new Vector3(planeFinalX, this.transform.position.y, planeFinalY);
        this.startMapX = startX;
        this.startMapY = startY;
        this.target = new Vector3(planeX, this.transform.position.y, planeY);
        this.arrivalCallback = callback;
        this.flying = true;
        if (this.lookAtTarget)
        {
            this.setHeading(planeX, planeY);
        }

        // Cancels any pending waitSomeTime, so an old delay cannot report arrival for the new
        // trip.
        this.waitUntil = -1f;
    }

    /// <summary>
    /// After one second, Update calls destinationReached(true); a later setDestination cancels
    /// this.
    /// </summary>
    public virtual void waitSomeTime()
    {
        this.waitUntil = Time.time + 1f;
    }

    /// <summary>
    /// Changes only the final destination; the current waypoint, the callback and flying stay as
    /// they are.
    /// </summary>
    public virtual void updateFinal(int finalX, int finalY, float planeFinalX, float planeFinalY)
    {
        this.finalDestMapX = finalX;
        this.finalDestMapY = finalY;
        this.finalTarget = new Vector3(planeFinalX, this.transform.position.y, planeFinalY);
    }

    /// <summary>
    /// Sets the waypoint to the new final point, so the current leg ends there instead of at the
    /// next step.
    /// </summary>
    public virtual void stopNow(int finalX, int finalY, float planeFinalX, float planeFinalY)
    {
        this.finalDestMapX = finalX;
        this.finalDestMapY = finalY;
        this.finalTarget = new Vector3(planeFinalX, this.transform.position.y, planeFinalY);
        this.target = this.finalTarget;
    }

    public virtual void setHeading(float planeX, float planeY)
    {
        this.currentHeading = this.transform.rotation;
        // The point's height is replaced by the ship's own, so the look rotation only turns about
        // the vertical axis and never pitches.
        this.targetHeading = Quaternion.LookRotation(new Vector3(planeX, this.transform.position.y, planeY) - this.transform.position, Vector3.up);
        this.headingStartTime = 0f;
        var currentYRotation = this.currentHeading.eulerAngles.y;
        var targetYRotation = this.targetHeading.eulerAngles.y;

        // Banking follows the shorter way round and is 45 degrees times the angle over 180.
        // Example: yaw 90 to 30 gives a 60-degree decrease and banking 15. Yaw 10 to 350 is a
        // 20-degree decrease the short way, giving banking 5, and yaw 350 to 10 gives -5.
        if (currentYRotation > targetYRotation)
        {
            if (currentYRotation - targetYRotation < 180)
            {
                this.banking = 45 * ((currentYRotation - targetYRotation) / 180);
            }
            else
            {
                this.banking = -45 * ((360 - (currentYRotation - targetYRotation)) / 180);
            }
        }
        else
        {
            if (targetYRotation - currentYRotation < 180)
            {
                this.banking = -45 * ((targetYRotation - currentYRotation) / 180);
            }
            else
            {
                this.banking = 45 * ((360 - (targetYRotation - currentYRotation)) / 180);
            }
        }
    }

    /// <summary>
    /// Turns by newAngle degrees about the up axis relative to the current rotation; banking keeps
    /// its last value from setHeading.
    /// </summary>
    public virtual void setHeadingAngle(float newAngle)
    {
        this.currentHeading = this.transform.rotation;
        this.targetHeading = this.currentHeading * Quaternion.AngleAxis(newAngle, Vector3.up);
        this.headingStartTime = 0f;
    }

    public virtual void destinationReached(bool fromWait)
    {
        this.flying = false;
        // On arrival, a ship with an enemy-tagged target turns to face it instead of keeping its
        // travel heading.
        if (this.lookAtTargetObject && this.lookAtTarget && this.lookAtTargetObject.tag.StartsWith("Enemy"))
        {
            this.setHeading(this.lookAtTargetObject.transform.position.x, this.lookAtTargetObject.transform.position.z);
        }

        // Requires an arrival callback stored by an earlier setDestination.
        this.arrivalCallback(this.gameObject, this.startMapX, this.startMapY, this.finalDestMapX, this.finalDestMapY, fromWait);
    }

    public virtual void Awake()
    {
        this.statistik = (StatistikScript)Camera.mainCamera.GetComponent(typeof(StatistikScript));
        int i;
        // Starting with the waypoint and both headings at the current transform means no travel or
        // turn is pending.
        this.target = this.transform.position;
        this.targetHeading = this.transform.rotation;
        this.currentHeading = this.transform.rotation;
        this.setShield();
        this.setEngine();
        // All weapon mounts of every level are switched off first, so that setWeapon is left to
        // turn on only the current level.
        i = 0;
        while (i < this.weaponPointsLevel1.Length)
        {
            this.weaponPointsLevel1[i].SetActiveRecursively(false);
            i++;
        }

        i = 0;
        while (i < this.weaponPointsLevel2.Length)
        {
            this.weaponPointsLevel2[i].SetActiveRecursively(false);
            i++;
        }

        i = 0;
        while (i < this.weaponPointsLevel3.Length)
        {
            this.weaponPointsLevel3[i].SetActiveRecursively(false);
            i++;
        }

        this.setWeapon();
        if (this.hitPointTemplate)
        {
            // Each ship gets its own health bar instance, which FixedUpdate and Update resize,
            // recolor and place.
            this.hitPoint = (GameObject)Instantiate(this.hitPointTemplate, this.transform.position, Quaternion.Euler(0, 0, 0));
            // Relies on the template's child order: the second GUITexture is the foreground fill
            // and the first is the background.
            this.hitPointFor = (GUITexture)this.hitPoint.GetComponentsInChildren(typeof(GUITexture))[1];
            this.hitPointBack = (GUITexture)this.hitPoint.GetComponentsInChildren(typeof(GUITexture))[0];
        }

        this.gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
        // Every ship starts with a full hull.
        this.hullPoints = this.hullMaxPoints;
        this.hitPointMultiplier = Screen.width / 1024f * this.hitPointMultiplier;
        if (this.posbiMarker != null)
        {
            this.posbiMarker.SetActiveRecursively(false);
        }
    }

    public virtual void setWeapon()
    {
        var i = 0;
        while (i < this.weaponUpgrades.Length)
        {
            if (this.weaponUpgrades[i])
            {
                this.weaponUpgrades[i].active = false;
            }

            i++;
        }

        // Only the model for the current level stays active; entries that are null are skipped.
        if (this.weaponUpgrades.Length > 0 && this.weaponUpgrades[this.weaponLevel - 1])
        {
            this.weaponUpgrades[this.weaponLevel - 1].active = true;
        }

        if (this.weaponLevel > this.weaponMaxLevel)
        {
            this.weaponLevel = this.weaponMaxLevel;
        }

        // Each mount and its parent object are shown only when their level equals weaponLevel; a
        // weaponLevel outside 1 to 3 leaves all mounts off.
        i = 0;
        while (i < this.weaponPointsLevel1.Length)
        {
            if (this.weaponLevel == 1)
            {
                this.weaponPointsLevel1[i].SetActiveRecursively(true);
                this.weaponPointsLevel1[i].transform.parent.gameObject.active = true;
            }
            else
            {
                this.weaponPointsLevel1[i].SetActiveRecursively(false);
                this.weaponPointsLevel1[i].transform.parent.gameObject.active = false;
            }

            i++;
        }


        i = 0;
        while (i < this.weaponPointsLevel2.Length)
        {
            if (this.weaponLevel == 2)
            {
                this.weaponPointsLevel2[i].SetActiveRecursively(true);
                this.weaponPointsLevel2[i].transform.parent.gameObject.active = true;
            }
            else
            {
                this.weaponPointsLevel2[i].SetActiveRecursively(false);
                this.weaponPointsLevel2[i].transform.parent.gameObject.active = false;
            }

            i++;
        }

        i = 0;
        while (i < this.weaponPointsLevel3.Length)
        {
            if (this.weaponLevel == 3)
            {
                this.weaponPointsLevel3[i].SetActiveRecursively(true);
                this.weaponPointsLevel3[i].transform.parent.gameObject.active = true;
            }
            else
            {
                this.weaponPointsLevel3[i].SetActiveRecursively(false);
                this.weaponPointsLevel3[i].transform.parent.gameObject.active = false;
            }

            i++;
        }
    }

    public virtual void setEngine()
    {
        for (var i = 0; i < this.engineUprades.Length; i++)
        {
            if (this.engineUprades[i])
            {
                this.engineUprades[i].active = false;
            }
        }

        if (this.engineUprades.Length > 0 && this.engineUprades[this.engineLevel - 1])
        {
            this.engineUprades[this.engineLevel - 1].active = true;
        }

        // Once the engine level meets the threshold, canFly becomes true; a lower level does not
        // reset it.
        if (this.engineLevel >= this.minEngineLevelForFlying)
        {
            this.canFly = true;
        }
    }

    public virtual void setShield()
    {
        if (this.shield)
        {
            // The shield is shown with the level's material, or hidden when that slot is empty.
            if (this.shieldMaterial[this.shieldLevel - 1])
            {
                this.shield.renderer.material = this.shieldMaterial[this.shieldLevel - 1];
                this.shield.active = true;
            }
            else
            {
                this.shield.active = false;
            }
        }

        // Applying a shield level always refills the shield to that level's maximum.
        if (this.shieldMaxPoints.Length > 0)
        {
            this.shieldPoints = this.shieldMaxPoints[this.shieldLevel - 1];
        }
        else
        {
            this.shieldPoints = 0;
        }
    }

    public virtual void FixedUpdate()
    {
        // Regeneration only runs for ships that have a shield object and a maximum table.
        if (this.shield && this.shieldMaxPoints.Length > 0)
        {
            // No regeneration when the shield is full, or when it is empty while the hull is
            // damaged, so a broken shield stays down until the hull is full again. A partly
            // drained shield keeps regenerating even with a damaged hull.
            if (!(this.shieldPoints >= this.shieldMaxPoints[this.shieldLevel - 1]) && !(this.shieldPoints <= 0 && this.hullPoints < this.hullMaxPoints))
            {
                // A regenerating shield object is switched back on even while the game is paused.
                if (!this.shield.active)
                {
                    this.shield.SetActiveRecursively(true);
                }

                if (!this.gameState.gamePaused)
                {
                    // Example: a rate of 50 with a 0.02-second step adds 1 point, and the result
                    // is capped at the level maximum.
                    this.shieldPoints += this.shieldRecoveryRate[this.shieldLevel - 1] * Time.deltaTime;
                    if (!(this.shieldPoints < this.shieldMaxPoints[this.shieldLevel - 1]))
                    {
                        this.shieldPoints = this.shieldMaxPoints[this.shieldLevel - 1];
                    }
                }
            }
        }

        // The health bar refresh below runs at most every 0.3 seconds.
        this.fuTimer += Time.deltaTime;
        if (!(this.fuTimer >= 0.3f))
        {
            return;
        }

        this.fuTimer = 0;
        // Cleared on each refresh; it is set again only if the bar shows less than full.
        this.displayHP = false;
        if (this.hitPointFor && this.hitPointBack)
        {
            Rect pixelInset;
            if (this.hitPoint)
            {
                pixelInset = this.hitPointBack.pixelInset;
                // The bar shrinks as zoomLevel grows. Example: zoomLevel 1 and multiplier 1 give a
                // 40 by 4 pixel background.
                pixelInset.width = 20 * (3 - this.gameState.zoomLevel) * this.hitPointMultiplier;
                pixelInset.height = 2 * (3 - this.gameState.zoomLevel) * this.hitPointMultiplier;
                this.hitPointBack.pixelInset = pixelInset;
                pixelInset = this.hitPointFor.pixelInset;
                pixelInset.height = 2 * (3 - this.gameState.zoomLevel) * this.hitPointMultiplier;
                this.hitPointFor.pixelInset = pixelInset;
            }

            // While the shield has points, the bar shows the shield in blue tones; otherwise it
            // shows the hull in green over dark red.
            if (this.shieldPoints > 0)
            {
                this.hitPointFor.color = new Color(0, 0.3137255f, 0.47058824f, 1);
                this.hitPointBack.color = new Color(0, 0.03137255f, 0.43137255f, 1);
                pixelInset = this.hitPointFor.pixelInset;
                // The fill width is the background width times the fraction left. Example: 500 of
                // 1000 points on a 40-pixel bar gives 20 pixels.
                pixelInset.width = this.hitPointBack.pixelInset.width * (this.shieldPoints / this.shieldMaxPoints[this.shieldLevel - 1]);
                this.hitPointFor.pixelInset = pixelInset;
                if (!(this.shieldPoints / this.shieldMaxPoints[this.shieldLevel - 1] >= 1f))
                {
                    this.displayHP = true;
                }
            }
            else
            {
                this.hitPointFor.color = new Color(0, 0.32156864f, 0.039215688f, 1);
                this.hitPointBack.color = new Color(0.24705882f, 0, 0.007843138f, 1);
                pixelInset = this.hitPointFor.pixelInset;
                pixelInset.width = this.hitPointBack.pixelInset.width * (this.hullPoints / this.hullMaxPoints);
                this.hitPointFor.pixelInset = pixelInset;
                if (!(this.hullPoints / this.hullMaxPoints >= 1f))
                {
                    this.displayHP = true;
                }
            }
        }

        // A full bar is hidden, even when the ship is on screen.
        if (!this.displayHP && this.hitPoint && this.hitPoint.active)
        {
            this.hitPoint.SetActiveRecursively(false);
        }
    }

    public virtual void Update()
    {
        // The bar is placed in viewport units from 0 to 1 and is hidden once the ship's screen
        // point leaves the screen.
        if (this.hitPoint && this.displayHP)
        {
            var screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
            if (!(screenPos.x <= 0) && !(screenPos.x >= Screen.width) && !(screenPos.y <= 0) && !(screenPos.y >= Screen.height))
            {
                // The pixel offset above the ship grows as zoomLevel falls; objects named
                // Gladiator get twice the offset.
                var hpOffset = (3 - this.gameState.zoomLevel) * 10f;
                if (this.gameObject.name.StartsWith("Gladiator"))
                {
                    hpOffset = (3 - this.gameState.zoomLevel) * 20f;
                }

                var position = this.hitPoint.transform.position;
                position.x = screenPos.x / Screen.width;
                position.y = screenPos.y / Screen.height;
                this.hitPoint.transform.position = position;
                // The pixel offset is divided by screen height to turn it into viewport units.
                position.y = this.hitPoint.transform.position.y + hpOffset / Screen.height;
                this.hitPoint.transform.position = position;
                if (!this.hitPoint.active)
                {
                    this.hitPoint.SetActiveRecursively(true);
                }

            }
            else if (this.hitPoint.active)
            {
                this.hitPoint.SetActiveRecursively(false);
            }
        }

        // Reset each frame, so rotating is true only while a turn is running.
        this.rotating = false;
        if (!(this.headingStartTime > 1f))
        {
            // Progress grows by 2 per second, so a turn lasts about half a second; Slerp clamps
            // values above 1.
            this.headingStartTime += 2 * Time.deltaTime;
            this.transform.localRotation = Quaternion.Slerp(this.currentHeading, this.targetHeading, this.headingStartTime);
            if (this.enableBanking)
            {
                // The roll rises from 0 to full banking at the halfway point, then falls back to
                // 0. Example: progress 0.25 and 0.75 both give half the banking.
                if (!(this.headingStartTime >= 0.5f))
                {
                    var rotation = this.transform.localRotation;
                    var eulerAngles = rotation.eulerAngles;
                    eulerAngles.z = this.banking * (this.headingStartTime * 2f);
                    rotation.eulerAngles = eulerAngles;
                    this.transform.localRotation = rotation;
                }
                else
                {
                    var rotation = this.transform.localRotation;
                    var eulerAngles = rotation.eulerAngles;
                    eulerAngles.z = this.banking * (1f - (this.headingStartTime - 0.5f) * 2f);
                    rotation.eulerAngles = eulerAngles;
                    this.transform.localRotation = rotation;
                }
            }

            this.rotating = true;
        }

        // Auto-facing only starts when no turn is running. A parked ship keeps turning to its
        // enemy or debris target, and a flying ship does so only while the target is in weapon
        // range.
        if (!this.rotating && this.lookAtTarget && this.lookAtTargetObject)
        {
            if (this.lookAtTargetObject.tag.StartsWith("Enemy") || this.lookAtTargetObject.tag.StartsWith("Debris"))
            {
                if (!this.flying)
                {
                    this.setHeading(this.lookAtTargetObject.transform.position.x, this.lookAtTargetObject.transform.position.z);
                }
                else if (this.enemyInRange(this.lookAtTargetObject))
                {
                    this.setHeading(this.lookAtTargetObject.transform.position.x, this.lookAtTargetObject.transform.position.z);
                }
            }
        }

        // A pending wait has expired, so arrival is reported with fromWait true.
        if (!(this.waitUntil <= -1) && !(this.waitUntil >= Time.time))
        {
            this.waitUntil = -1f;
            this.destinationReached(true);
        }

        // The aggressor marker toggles every half second.
        if (this.isAggressor && this.posbiMarker != null)
        {
            this.markerTimer += Time.deltaTime;
            if (!(this.markerTimer <= 0.5f))
            {
                this.markerTimer = 0f;
                if (this.posbiMarker.active)
                {
                    this.posbiMarker.SetActiveRecursively(false);
                }
                else
                {
                    this.posbiMarker.SetActiveRecursively(true);
                }
            }
        }
    }

    public virtual void fire()
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        // Only the mounts of the current weapon level fire; a level outside 1 to 3 fires none.
        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.fire();
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.fire();
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.fire();
                }

                i++;
            }
        }
    }

    /// <summary>
    /// Passes the enemy to each mount of the current weapon level, in the same way as fire.
    /// </summary>
    public virtual void checkThisEnemy(GameObject enemy)
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.checkThisEnemy(enemy);
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.checkThisEnemy(enemy);
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.checkThisEnemy(enemy);
                }

                i++;
            }
        }
    }

    /// <summary>
    /// Gives every mount of the current weapon level the same attack target.
    /// </summary>
    public virtual void setAttackTarget(GameObject enemy)
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.setAttackTarget(enemy);
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.setAttackTarget(enemy);
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.setAttackTarget(enemy);
                }

                i++;
            }
        }
    }

    public virtual void setDebrisTarget(GameObject enemy)
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        // A parked ship that faces targets turns toward the debris before handing it to its
        // mounts.
        if (this.lookAtTarget && !this.flying)
        {
            this.setHeading(enemy.transform.position.x, enemy.transform.position.z);
        }

        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.setDebrisTarget(enemy);
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.setDebrisTarget(enemy);
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript)
                {
                    weaponPointScript.setDebrisTarget(enemy);
                }

                i++;
            }
        }
    }

    /// <summary>
    /// True as soon as one mount of the current level can collect debris; false when that level has
    /// no mounts or is outside 1 to 3.
    /// </summary>
    public virtual bool canCollectDebris()
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.canCollectDebris())
                {
                    return true;
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.canCollectDebris())
                {
                    return true;
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.canCollectDebris())
                {
                    return true;
                }

                i++;
            }
        }

        return false;
    }

    /// <summary>
    /// True as soon as one mount of the current level can destroy debris; otherwise false.
    /// </summary>
    public virtual bool canDestroyDebris()
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.canDestroyDebris())
                {
                    return true;
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.canDestroyDebris())
                {
                    return true;
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.canDestroyDebris())
                {
                    return true;
                }

                i++;
            }
        }

        return false;
    }

    /// <summary>
    /// True if any mount of the current level has the enemy in range; Update uses this while
    /// flying.
    /// </summary>
    public virtual bool enemyInRange(GameObject enemy)
    {
        WeaponPointScript weaponPointScript = null;
        int i;
        if (this.weaponLevel == 1)
        {
            i = 0;
            while (i < this.weaponPointsLevel1.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel1[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.enemyInRange(enemy))
                {
                    return true;
                }

                i++;
            }
        }
        else if (this.weaponLevel == 2)
        {
            i = 0;
            while (i < this.weaponPointsLevel2.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel2[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.enemyInRange(enemy))
                {
                    return true;
                }

                i++;
            }
        }
        else if (this.weaponLevel == 3)
        {
            i = 0;
            while (i < this.weaponPointsLevel3.Length)
            {
                weaponPointScript = (WeaponPointScript)this.weaponPointsLevel3[i].GetComponent(typeof(WeaponPointScript));
                if (weaponPointScript && weaponPointScript.enemyInRange(enemy))
                {
                    return true;
                }

                i++;
            }
        }

        return false;
    }

    public virtual void destroyShip()
    {
        if (this.unitDestroyed)
        {
            return;
        }

        // Requires an explosion prefab that carries an AudioSource.
        var exp = (GameObject)Instantiate(this.explosion, this.transform.position, Quaternion.Euler(0, 0, 0));
        var audio = (AudioSource)exp.GetComponent(typeof(AudioSource));
        // The volume falls back to 0.8 when no preference is stored.
        audio.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f);
        if (this.hitPoint)
        {
            Destroy(this.hitPoint);
        }

        // Reports the current waypoint, not the final target, together with a null enemy.
        this.destroyedCallback(this.gameObject, this.flying, this.startMapX, this.startMapY, this.target.x, this.target.z, null);
        this.unitDestroyed = true;
    }

    public virtual void doDamage(float damageHull, float damageShield, GameObject enemy)
    {
        // While the shield is up, only damageShield applies. Example: 30 shield points and 50
        // damage leave the shield at 0 and hidden, and the hull loses exactly 1 point, whatever
        // damageHull is.
        if (this.shieldPoints > 0 && this.shield && this.shield.active)
        {
            this.shieldPoints -= damageShield;
            if (!(this.shieldPoints > 0))
            {
                this.shieldPoints = 0;
                this.shield.SetActiveRecursively(false);
                this.hullPoints -= 1;
            }
        }
        else
        {
            // With no shield up, the hull takes damageHull.
            this.hullPoints -= damageHull;
            // A hull of exactly 0 survives; only a value below zero destroys the ship.
            if (!(this.hullPoints >= 0))
            {
                // Stops a second destruction when the ship was already destroyed by destroyShip or
                // earlier damage.
                if (this.unitDestroyed)
                {
                    return;
                }

                var exp = (GameObject)Instantiate(this.explosion, this.transform.position, Quaternion.Euler(0, 0, 0));
                var audio = (AudioSource)exp.GetComponent(typeof(AudioSource));
                audio.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f);
                if (this.hitPoint)
                {
                    Destroy(this.hitPoint);
                }

                // Unlike destroyShip, this reports the enemy that dealt the fatal hit.
                this.destroyedCallback(this.gameObject, this.flying, this.startMapX, this.startMapY, this.target.x, this.target.z, enemy);
                this.unitDestroyed = true;
            }
        }
    }
}
