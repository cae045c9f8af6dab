/*
 * Drives one enemy unit through movement, combat and visibility. A controller starts an action
 * with rotateTo, setDestination, setJump or waitSomeTime. Update then advances the turn or flight
 * each frame and invokes the stored arrival or wait callback when it finishes. doDamage drains the
 * shield first and then the hull, and reports the kill through destroyedCallback exactly once.
 * FixedUpdate regenerates the shield and, every 0.3 seconds, refreshes thrusters and the floating
 * health bar. Most paths depend on the GameState found on the main camera in Awake, which the
 * movement methods call themselves if it has not run yet.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyScript : MonoBehaviour
{
    /// <summary>
    /// While above zero, the shield takes every hit in doDamage and the hull is untouched.
    /// </summary>
    public float shieldPoints;
    public float shieldMaxPoints;
    public float shieldRecoveryRate;
    public float hullPoints;
    public float hullMaxPoints;
    public GameObject shield;
    public GameObject explosion;
    public int moneyWorth;
    public bool isWayPointDriven;
    public int waypointIndex;
    public int direction;
    public bool shieldAlwaysOn;
    public bool shieldOccupiesNeighbourFields;
    public GameObject debris;
    public GameObject hitPointTemplate;
    private GameObject hitPoint;
    public GUITexture hitPointFor;
    public GUITexture hitPointBack;
    /// <summary>
    /// Awake multiplies this by Screen.width / 1024, so a factor of 1 becomes 2 on a
    /// 2048-pixel-wide screen; the health bar size scales with it.
    /// </summary>
    public float hitPointMultiplier;
    public bool isHitable;
    /// <summary>
    /// Acceleration in units per second squared, added to v each flying frame until v reaches maxV.
    /// </summary>
    public float a;
    private float v;
    public float maxV;
    public GameObject[] Triebwerk;
    public bool flying;
    public float flyStart;
    public bool canFly;
    public bool waitForAttack;
    public bool hasBeenAttacked;
    public bool ownRotationAlgorithm;
    public Vector3 target;
    public int destMapX;
    public int destMapY;
    public int startMapX;
    public int startMapY;
    public Quaternion startHeading;
    public Quaternion targetHeading;
    /// <summary>
    /// Shared by rotateTo, setDestination and setJump, and called by Update with the start and
    /// destination map cells once the action ends. It has no "Set" flag, so those methods must be
    /// given a non-null callback.
    /// </summary>
    private Action<int, int, int, int, GameObject> arrivalCallback;
    private Action<GameObject> waitCallback;
    /// <summary>
    /// The wait, shieldGone and destroyed callbacks are invoked only when their matching flag was
    /// set by a setter.
    /// </summary>
    private bool waitCallbackSet;
    private Action<GameObject> shieldGoneCallback;
    private bool shieldGoneCallbackSet;
    private Action<int, int, int, int, int, GameObject, GameObject> destroyedCallback;
    private bool destroyedCallbackSet;
    private float damageTime;
    public float rotationSlerp;
    public int finalX;
    public int finalY;
    public int type;
    public int lastX;
    public int lastY;
    public bool hasLineardrive;
    private bool jumping;
    public GameObject linearDriveEffect;
    public GameObject[] weaponPoints;
    /// <summary>
    /// Time.time of the last slowDown; isSlowedDown reads it against a 1 second window, and
    /// getMoneyWorth against a 2 second window.
    /// </summary>
    private float slowDownTime;
    public GameObject currentWeaponTarget;
    private GameState gameState;
    public bool isInvisible;
    public Material materialVisible;
    public Material materialInvisble;
    public Renderer rendererVisible;
    public bool stayInvisibleOnAttack;
    /// <summary>
    /// Time at which the unit last became visible; Update hides it again once more than 3 seconds
    /// have passed.
    /// </summary>
    private float becameVisible;
    public int molkexSpawnCounter;
    public GameObject molkex;
    private bool rotating;
    /// <summary>
    /// -1 means no wait is pending; otherwise it is the Time.time at which waitCallback fires.
    /// </summary>
    private float waitUntil;
    private bool unitDestroyed;
    private bool transformTreffer;
    private bool leavingScene;
    private GameObject leavingObject;
    /// <summary>
    /// Starts at 1 so the first FixedUpdate runs its throttled block at once instead of waiting 0.3
    /// seconds.
    /// </summary>
    private float fuTimer;
    public bool lookAtWeaponTarget;
    public EnemyScript()
    {
        shieldPoints = 1000;
        shieldMaxPoints = 1000;
        shieldRecoveryRate = 10;
        hullPoints = 900;
        hullMaxPoints = 900;
        moneyWorth = 500;
        hitPointMultiplier = 1f;
        isHitable = true;
        a = 5f;
        maxV = 10f;
        canFly = true;
        rotationSlerp = 2f;
        lastX = -1;
        lastY = -1;
        waitUntil = -1;
        // Awake clears this on level 6, so that on that level the first hit from an object whose
        // name starts with "GoodHope" notifies kampf1Script once.
        transformTreffer = true;
        fuTimer = 1;
    }
    /// <summary>
    /// Swaps the renderer's shared material and turns thrusters and the health bar off or on.
    /// Becoming visible stamps becameVisible, which lets Update return the unit to invisibility
    /// after 3 seconds.
    /// </summary>
    public virtual void setInvisible(bool isInvisibleIn)
    {
        isInvisible = isInvisibleIn;
        if (isInvisible)
        {
            if (materialInvisble)
                rendererVisible.sharedMaterial = materialInvisble;
            StopThrust();
            if (hitPoint && hitPoint.active)
                hitPoint.SetActiveRecursively(false);
        }
        else
        {
            if (materialVisible)
                rendererVisible.sharedMaterial = materialVisible;
            StartThrust();
            becameVisible = Time.time;
        }
    }
    public virtual void setwaitCallback(Action<GameObject> x)
    {
        waitCallback = x;
        waitCallbackSet = true;
    }
    public virtual void setdestroyedCallback(Action<int, int, int, int, int, GameObject, GameObject> x)
    {
        destroyedCallback = x;
        destroyedCallbackSet = true;
    }
    public virtual void setFinalDestination(int x, int y)
    {
        finalX = x;
        finalY = y;
    }
    /// <summary>
    /// Pays 1.5 times the reward if the unit was slowed less than 2 seconds ago. For example, 500
    /// becomes 750 when it is killed 1.2 seconds after slowDown.
    /// </summary>
    public virtual int getMoneyWorth() => Time.time - slowDownTime >= 2 ? moneyWorth : (int)(moneyWorth * 1.5f);
    public virtual void setShieldGoneCallback(Action<GameObject> x)
    {
        shieldGoneCallback = x;
        shieldGoneCallbackSet = true;
    }
    public virtual void removeShield()
    {
        shieldPoints = 0;
        shield.SetActiveRecursively(false);
        if (shieldGoneCallbackSet)
            shieldGoneCallback(gameObject);
    }
    /// <summary>
    /// Turns in place without moving; Update slerps toward targetHeading and calls the callback
    /// once the turn completes.
    /// </summary>
    public virtual void rotateTo(int planeX, int planeY, Action<int, int, int, int, GameObject> callback)
    {
        startHeading = transform.rotation;
        // The look point uses the unit's own height, so the heading stays horizontal.
        targetHeading = Quaternion.LookRotation(new Vector3(planeX, transform.position.y, planeY) - transform.position, Vector3.up);
        var snappedAngles = targetHeading.eulerAngles;
        // Snaps the yaw to the nearest multiple of 60 degrees. For example, 100 / 60 = 1.67 rounds
        // to 2, which gives 120 degrees.
        snappedAngles.y = Mathf.RoundToInt(targetHeading.eulerAngles.y / 60f) * 60;
        targetHeading.eulerAngles = snappedAngles;
        flyStart = Time.time;
        arrivalCallback = callback;
        rotating = true;
        // Resets speed so the next flight accelerates from rest.
        v = 0;
    }
    /// <summary>
    /// Starts a flight to a map cell. Awake is called here so this works even before Unity has run
    /// it. v is not reset, so speed from a previous leg carries over.
    /// </summary>
    public virtual void setDestination(int startX, int startY, int mapX, int mapY, float planeX, float planeY, Action<int, int, int, int, GameObject> callback)
    {
        if (!gameState)
            Awake();
        destMapX = mapX;
        destMapY = mapY;
        startMapX = startX;
        startMapY = startY;
        lastX = startX;
        lastY = startY;
        target = new Vector3(planeX, transform.position.y, planeY);
        arrivalCallback = callback;
        startHeading = transform.rotation;
        targetHeading = Quaternion.LookRotation(new Vector3(planeX, transform.position.y, planeY) - transform.position, Vector3.up);
        var snappedAngles = targetHeading.eulerAngles;
        snappedAngles.y = Mathf.RoundToInt(targetHeading.eulerAngles.y / 60f) * 60;
        targetHeading.eulerAngles = snappedAngles;
        flyStart = Time.time;
        flying = true;
        rotating = false;
        StartThrust();
    }
    /// <summary>
    /// Same setup as setDestination, but with jumping set. Update then forces the speed to 10 times
    /// maxV and turns the linear drive effect off on arrival.
    /// </summary>
    public virtual void setJump(int startX, int startY, int mapX, int mapY, float planeX, float planeY, Action<int, int, int, int, GameObject> callback)
    {
        if (!gameState)
            Awake();
        destMapX = mapX;
        destMapY = mapY;
        startMapX = startX;
        startMapY = startY;
        lastX = startX;
        lastY = startY;
        target = new Vector3(planeX, transform.position.y, planeY);
        arrivalCallback = callback;
        startHeading = transform.rotation;
        targetHeading = Quaternion.LookRotation(new Vector3(planeX, transform.position.y, planeY) - transform.position, Vector3.up);
        var snappedAngles = targetHeading.eulerAngles;
        snappedAngles.y = Mathf.RoundToInt(targetHeading.eulerAngles.y / 60f) * 60;
        targetHeading.eulerAngles = snappedAngles;
        flyStart = Time.time;
        flying = true;
        rotating = false;
        jumping = true;
        if (linearDriveEffect)
        {
            linearDriveEffect.SetActiveRecursively(true);
            var audioSource = (AudioSource)linearDriveEffect.GetComponent(typeof(AudioSource));
            if (audioSource)
                audioSource.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f) * 0.3f;
        }
        StartThrust();
    }
    /// <summary>
    /// Pauses for one second. Update fires the callback on the first frame after Time.time passes
    /// waitUntil and then resets waitUntil to -1.
    /// </summary>
    public virtual void waitSomeTime(int x, int y, Action<GameObject> callback)
    {
        waitUntil = Time.time + 1f;
        waitCallback = callback;
        waitCallbackSet = true;
        lastX = x;
        lastY = y;
        StopThrust();
    }
    /// <summary>
    /// Damage reaches the hull only once the shield is already at zero. Shield overflow is not
    /// carried over, so a shield of 100 hit for 150 drops to 0 and the hull stays as it is.
    /// </summary>
    public virtual void doDamage(float damageHull, float damageShield, GameObject enemy)
    {
        if (hitPointTemplate && hitPoint == null)
        {
            // The health bar is created on the first hit. Child GUITexture index 1 is used as the
            // foreground and index 0 as the background.
            hitPoint = (GameObject)Instantiate(hitPointTemplate, transform.position, Quaternion.Euler(0, 0, 0));
            hitPointFor = (GUITexture)hitPoint.GetComponentsInChildren(typeof(GUITexture))[1];
            hitPointBack = (GUITexture)hitPoint.GetComponentsInChildren(typeof(GUITexture))[0];
            fuTimer = 1;
        }
        if (!transformTreffer && enemy.name.StartsWith("GoodHope"))
        {
            var kampf1Script = (kampf1Script)Camera.mainCamera.GetComponent(typeof(kampf1Script));
            kampf1Script.transformTreffer();
            transformTreffer = true;
        }
        // A unit waiting to be attacked retargets to the first attacker's start cell. This happens
        // only on the first hit, because hasBeenAttacked is set right after.
        if (!hasBeenAttacked && waitForAttack)
        {
            var shipScript = (ShipScript)enemy.GetComponent(typeof(ShipScript));
            if (shipScript)
                setFinalDestination(shipScript.startMapX, shipScript.startMapY);
        }
        hasBeenAttacked = true;
        if (shieldPoints > 0)
        {
            shieldPoints -= damageShield;
            damageTime = Time.time;
            if (shieldPoints <= 0)
            {
                shieldPoints = 0;
                shield.SetActiveRecursively(false);
                if (shieldGoneCallbackSet)
                    shieldGoneCallback(gameObject);
            }
            else if (!isInvisible)
            {
                // A hit the shield survives makes the shield visible unless the unit is invisible.
                shield.SetActiveRecursively(true);
            }
        }
        else
        {
            // The hull must drop below zero, not merely reach zero, to count as destroyed. Later
            // hits return early here.
            if (hullPoints < 0)
                return;
            hullPoints -= damageHull;
            if (hullPoints < 0)
            {
                if (unitDestroyed)
                    return;
                var explosionObject = (GameObject)Instantiate(explosion, transform.position, Quaternion.Euler(0, 0, 0));
                var audioSource = (AudioSource)explosionObject.GetComponent(typeof(AudioSource));
                if (audioSource)
                    audioSource.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f);
                if (hitPoint)
                    Destroy(hitPoint);
                if (destroyedCallbackSet)
                    destroyedCallback(startMapX, startMapY, destMapX, destMapY, getMoneyWorth(), gameObject, enemy);
                else
                    Debug.Log("destroyedCallback NOT SET!!!");
                unitDestroyed = true;
            }
        }
    }
    public virtual bool isSlowedDown() => Time.time - slowDownTime >= 1 ? false : true;
    /// <summary>
    /// Caps speed at (100 - value)% of maxV and never raises it. With maxV 10 and value 30, v drops
    /// to 7 at most; Update accelerates it back afterwards.
    /// </summary>
    public virtual void slowDown(int value)
    {
        if (!(v <= maxV * (100f - value) / 100f))
            v = maxV * (100f - value) / 100f;
        slowDownTime = Time.time;
    }
    /// <summary>
    /// Every entry of Triebwerk must be non-null, because each one is dereferenced.
    /// </summary>
    public virtual void StopThrust()
    {
        for (int n = 0; n < Triebwerk.Length; n++)
            if (Triebwerk[n].active)
                Triebwerk[n].SetActiveRecursively(false);
    }
    /// <summary>
    /// Thrusters stay off while the measured frame rate is below the minimum or the unit is
    /// invisible.
    /// </summary>
    public virtual void StartThrust()
    {
        if (!gameState)
            Awake();
        if (!(gameState.framerate >= gameState.minFramerate))
            return;
        if (isInvisible)
            return;
        for (int n = 0; n < Triebwerk.Length; n++)
            if (!Triebwerk[n].active)
                Triebwerk[n].SetActiveRecursively(true);
    }
    public virtual void Awake()
    {
        // Returns early once gameState is set, because other methods call Awake directly; without
        // this guard hitPointMultiplier would be scaled again on every call.
        if (gameState)
            return;
        int n = default;

        gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
        hitPointMultiplier = Screen.width / 1024f * hitPointMultiplier;
        for (n = 0; n < weaponPoints.Length; n += 1)
            weaponPoints[n].SetActiveRecursively(true);
        // A negative shield is clamped to 0. The shield object is shown at start only when
        // shieldAlwaysOn is set and points remain; otherwise it first appears on a hit.
        if (shield)
        {
            if (shieldPoints <= 0)
                shieldPoints = 0;
            shield.SetActiveRecursively(false);
            if (shieldAlwaysOn && !(shieldPoints <= 0))
                shield.SetActiveRecursively(true);
        }
        if (isInvisible)
            setInvisible(true);
        if (gameState.level == 6)
            transformTreffer = false;
        if (linearDriveEffect)
            linearDriveEffect.SetActiveRecursively(false);
    }
    /// <summary>
    /// Retags the unit and shield as "AI", removes the health bar and disables weapons. Update then
    /// flies the unit toward where, shrinking it until it is within 1 unit, and destroys it.
    /// </summary>
    public virtual void leaveScene(GameObject where)
    {
        leavingObject = where;
        leavingScene = true;
        gameObject.tag = "AI";
        if (shield)
            shield.tag = "AI";
        Destroy(hitPoint);
        for (int n = 0; n < weaponPoints.Length; n += 1)
            weaponPoints[n].SetActiveRecursively(false);
    }
    public virtual void FixedUpdate()
    {
        // Regenerates only while the shield object is active and the points lie strictly between 0
        // and the maximum, so a shield brought to 0 never comes back. At rate 10 with a fixed step
        // of 0.02 seconds, it gains 0.2 per call.
        if (!(shieldPoints >= shieldMaxPoints) && !(shieldPoints <= 0) && shield.active && !gameState.gamePaused)
        {
            shieldPoints += shieldRecoveryRate * Time.deltaTime;
            if (!(shieldPoints < shieldMaxPoints))
                shieldPoints = shieldMaxPoints;
        }
        // Everything below runs at most once every 0.3 seconds.
        fuTimer += Time.deltaTime;
        if (!(fuTimer >= 0.3f))
            return;
        fuTimer = 0;
        if (!(gameState.framerate >= gameState.minFramerate))
            StopThrust();
        else
            StartThrust();
        if (gameState.winning && hitPoint && hitPoint.active)
            hitPoint.SetActiveRecursively(false);
        if (hitPointFor && hitPointBack && !isInvisible)
        {
            Rect pixelInset;
            if (hitPoint)
            {
                pixelInset = hitPointBack.pixelInset;
                // Bar size shrinks as zoomLevel grows. With a multiplier of 1, zoom 0 gives 60×6
                // pixels and zoom 2 gives 20×2.
                pixelInset.width = 20 * (3 - gameState.zoomLevel) * hitPointMultiplier;
                pixelInset.height = 2 * (3 - gameState.zoomLevel) * hitPointMultiplier;
                hitPointBack.pixelInset = pixelInset;
                pixelInset = hitPointFor.pixelInset;
                pixelInset.height = 2 * (3 - gameState.zoomLevel) * hitPointMultiplier;
                hitPointFor.pixelInset = pixelInset;
            }
            // The foreground width is the background width times the remaining fraction, blue
            // while the shield holds and green on red for the hull. For example, 250 of 1000
            // shield points on a 60-pixel bar gives 15.
            if (!(shieldPoints <= 0))
            {
                hitPointFor.color = new Color(0, 0.3137255f, 0.47058824f, 1f);
                hitPointBack.color = new Color(0, 0.03137255f, 0.43137255f, 1f);
                pixelInset = hitPointFor.pixelInset;
                pixelInset.width = hitPointBack.pixelInset.width * (shieldPoints / shieldMaxPoints);
                hitPointFor.pixelInset = pixelInset;
            }
            else
            {
                hitPointFor.color = new Color(0, 0.32156864f, 0.039215688f, 1f);
                hitPointBack.color = new Color(0.24705882f, 0, 0.007843138f, 1f);
                pixelInset = hitPointFor.pixelInset;
                pixelInset.width = hitPointBack.pixelInset.width * (hullPoints / hullMaxPoints);
                hitPointFor.pixelInset = pixelInset;
            }
        }
    }
    /// <summary>
    /// Each frame this places the health bar, handles leaving the scene, and advances a turn,
    /// flight, wait or visibility timeout.
    /// </summary>
    public virtual void Update()
    {
        Vector3 toTarget;
        if (hitPoint && !isInvisible)
        {
            var screenPos = Camera.main.WorldToScreenPoint(transform.position);
            if (screenPos.x > 0 && screenPos.x < Screen.width && screenPos.y > 0 && screenPos.y < Screen.height)
            {
                var hpOffset = (3 - gameState.zoomLevel) * 10f;
                var position = hitPoint.transform.position;
                // The screen position is converted to the 0 to 1 viewport range used for the
                // health bar. It is then raised by hpOffset pixels, which is 20 at zoom 1.
                position.x = screenPos.x / Screen.width;
                position.y = screenPos.y / Screen.height;
                hitPoint.transform.position = position;
                position.y = hitPoint.transform.position.y + hpOffset / Screen.height;
                hitPoint.transform.position = position;
                if (!hitPoint.active)
                    hitPoint.SetActiveRecursively(true);
            }
            else if (hitPoint.active)
            {
                hitPoint.SetActiveRecursively(false);
            }
        }
        // Leaving runs before the pause check, so it continues while the game is paused. Speed is
        // a fixed 10 and scale shrinks by the factor (1 - 0.5 × deltaTime) each frame.
        if (leavingScene)
        {
            toTarget = leavingObject.transform.position - transform.position;
            if (!(toTarget.magnitude > 1))
            {
                if (hitPoint)
                    Destroy(hitPoint);
                Destroy(gameObject);
                return;
            }
            toTarget.Normalize();
            v = 10f;
            transform.position = transform.position + (toTarget * v * Time.deltaTime);
            transform.localScale = transform.localScale * (1f - Time.deltaTime * 0.5f);
            return;
        }
        if (gameState.gamePaused)
            return;
        if (rotating)
        {
            // With the default rotationSlerp of 2, the turn takes 1 second. The callback fires on
            // the frame the progress reaches 1.
            var progress = (rotationSlerp / 2f) * (Time.time - flyStart);
            transform.rotation = Quaternion.Slerp(startHeading, targetHeading, progress);
            if (!(progress < 1f))
            {
                rotating = false;
                arrivalCallback(startMapX, startMapY, destMapX, destMapY, gameObject);
                return;
            }
        }
        else
        {
            if (flying)
            {
                // In flight the heading slerps twice as fast as in rotateTo, taking 0.5 seconds
                // with the default of 2. This is skipped when a subclass rotates the unit itself
                // or the unit is aiming at a weapon target.
                if (!lookAtWeaponTarget || currentWeaponTarget == null)
                    if (!ownRotationAlgorithm)
                        transform.rotation = Quaternion.Slerp(startHeading, targetHeading, rotationSlerp * (Time.time - flyStart));
                toTarget = target - transform.position;
                // Speed can end up one step above maxV. A jump overrides it with 10 times maxV.
                if (!(v >= maxV))
                    v += a * Time.deltaTime;
                if (jumping)
                    v = 10f * maxV;
                // Within 0.1 units the unit snaps onto the target and reports arrival.
                if (!(toTarget.magnitude > 0.1f))
                {
                    flying = false;
                    jumping = false;
                    if (linearDriveEffect)
                        linearDriveEffect.SetActiveRecursively(false);
                    transform.position = target;
                    arrivalCallback(startMapX, startMapY, destMapX, destMapY, gameObject);
                    return;
                }
                var step = toTarget;
                step.Normalize();
                transform.position = transform.position + (step * v * Time.deltaTime);
                // If this step did not bring the unit closer, it passed the target, so it is
                // snapped back and arrival is reported.
                if (!((target - transform.position).magnitude < toTarget.magnitude))
                {
                    flying = false;
                    jumping = false;
                    if (linearDriveEffect)
                        linearDriveEffect.SetActiveRecursively(false);
                    transform.position = target;
                    arrivalCallback(startMapX, startMapY, destMapX, destMapY, gameObject);
                    return;
                }
            }
            if (lookAtWeaponTarget && currentWeaponTarget)
                transform.LookAt(currentWeaponTarget.transform);
            // Fires the wait callback once, after Time.time has passed waitUntil.
            if (!(waitUntil <= -1) && !(waitUntil >= Time.time))
            {
                waitUntil = -1;
                if (waitCallbackSet)
                    waitCallback(gameObject);
            }
            // A unit that became visible hides again more than 3 seconds later.
            if (!(becameVisible <= 0) && !isInvisible && !(Time.time - becameVisible <= 3f))
                setInvisible(true);
        }
    }
    /// <summary>
    /// Offers a candidate target to every weapon point. A unit still waiting to be attacked only
    /// engages objects whose ShipScript has isAggressor set.
    /// </summary>
    public virtual void checkThisEnemy(GameObject enemy)
    {
        var aggressorsOnly = false;
        if (waitForAttack && !hasBeenAttacked)
            aggressorsOnly = true;
        WeaponPointScript weaponPointScript = default;
        for (int n = 0; n < weaponPoints.Length; n += 1)
        {
            weaponPointScript = (WeaponPointScript)weaponPoints[n].GetComponent(typeof(WeaponPointScript));
            if (weaponPointScript)
            {
                ShipScript shipScript = default;
                if (aggressorsOnly)
                {
                    shipScript = (ShipScript)enemy.GetComponent(typeof(ShipScript));
                    if (shipScript && shipScript.isAggressor)
                        weaponPointScript.checkThisEnemy(enemy);
                }
                else
                {
                    weaponPointScript.checkThisEnemy(enemy);
                }
            }
        }
    }
    /// <summary>
    /// Triggers every weapon point that has a WeaponPointScript.
    /// </summary>
    public virtual void fire()
    {
        WeaponPointScript weaponPointScript = default;
        for (int n = 0; n < weaponPoints.Length; n += 1)
        {
            weaponPointScript = (WeaponPointScript)weaponPoints[n].GetComponent(typeof(WeaponPointScript));
            if (weaponPointScript)
                weaponPointScript.fire();
        }
    }
}
