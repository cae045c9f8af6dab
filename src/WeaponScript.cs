/// <summary>
/// Drives one beam shot from a weapon to a target and then removes itself. setTarget must be called
/// first: it stores the shooter, target, damage rates and range and angle limits, sizes and shows
/// the LineRenderer, starts the sound and finds the target's EnemyScript, ShipScript or
/// DebrisScript. Each Update then grows the beam over animateTime. It rechecks range and angle and
/// re-raycasts the hit point no more often than every 0.2 seconds. After that it applies damage per
/// second, or slowing and traktor pull when slowDown is set. endWeapon ends the shot when the
/// target or weapon is gone, out of reach, blocked by a building, or the damage time has run out.
/// </summary>
[System.Serializable]
public class WeaponScript : UnityEngine.MonoBehaviour {
    private UnityEngine.AudioSource audioSource;
    private UnityEngine.LineRenderer lineRenderer;
    private UnityEngine.GameObject attackTarget;
    public float animateTime;
    public float damageTime;
    public bool slowDown;
    public UnityEngine.GameObject effectImpactHull;
    public UnityEngine.GameObject effectImpactShield;
    /// <summary>
    /// Seconds since setTarget, counting only unpaused frames; it drives both the grow animation
    /// and the end of the shot.
    /// </summary>
    private float beamActiveTime;
    private float offset;
    private UnityEngine.GameObject weapon;
    private float damageImpactHull;
    private float damageImpactShield;
    private UnityEngine.GameObject myEffectImpactHull;
    private UnityEngine.GameObject myEffectImpactShield;
    private GameState gameState;
    /// <summary>
    /// Last beam end point and the time it was taken; Update refreshes both once more than 0.2
    /// seconds have passed.
    /// </summary>
    private UnityEngine.Vector3 hitPoint;
    private float hitPointTime;
    private EnemyScript enemyScript;
    private ShipScript shipScript;
    private DebrisScript debrisScript;
    private float maxAngle;
    private float maxRange;
    private UnityEngine.GameObject masterObject;
    private UnityEngine.GameObject specialEffect;
    private bool slowedDown;
    /// <summary>
    /// The defaults give a shot of about one second: 0.2 seconds of growing beam, then 0.8 seconds
    /// of damage.
    /// </summary>
    public WeaponScript() {
        animateTime = 0.2f;
        damageTime = 0.8f;
    }
    public virtual void Awake() {
        audioSource = (UnityEngine.AudioSource)GetComponent(typeof(UnityEngine.AudioSource));
        lineRenderer = (UnityEngine.LineRenderer)GetComponent(typeof(UnityEngine.LineRenderer));
        // Volume comes from the saved soundVolume preference, or 0.8 when none is stored.
        audioSource.volume = UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f);
        gameState = (GameState)UnityEngine.Camera.mainCamera.GetComponent(typeof(GameState));
    }
    public virtual float getDamageTime() => damageTime;
    /// <summary>
    /// Range is checked first, then the horizontal angle. The target point is moved to the weapon's
    /// height, so only the turn around the up axis counts against maxAngle. A maxAngle of 360 or
    /// more skips the angle test. Quaternion.Angle yields 0 to 180 degrees, so any maxAngle of 180
    /// or more also accepts every direction.
    /// </summary>
    public virtual bool isHitable(float distance, UnityEngine.GameObject enemy) {
        if (distance > maxRange) return false;
        if (maxAngle >= 360f) return true;
        UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.LookRotation(new UnityEngine.Vector3(enemy.transform.position.x, weapon.transform.position.y, enemy.transform.position.z) - weapon.transform.position, UnityEngine.Vector3.up);
        float angle = UnityEngine.Quaternion.Angle(weapon.transform.rotation, targetRotation);
        return angle <= maxAngle;
    }
    /// <summary>
    /// Returns where the beam ends: the target's position when nothing on the masked layers lies in
    /// between, or the ray's hit point when something does. When the first hit is tagged as a
    /// building, it ends the shot and returns the zero vector.
    /// </summary>
    public virtual UnityEngine.Vector3 beamTarget() {
        UnityEngine.RaycastHit hit;
        UnityEngine.Vector3 direction = attackTarget.transform.position - weapon.transform.position;
        // On level 3 the ray aims 5 units above enemies and 3 units above other targets.
        if (gameState.level == 3) {
            if (attackTarget.tag.Equals("Enemy")) direction = attackTarget.transform.position + new UnityEngine.Vector3(0, 5, 0) - weapon.transform.position;
            else direction = attackTarget.transform.position + new UnityEngine.Vector3(0, 3, 0) - weapon.transform.position;
        }
        float distance = direction.magnitude;
        // Bit masks choose the layers the ray may hit. Friendly targets use 256 instead of 512,
        // and level 3 adds the 1024 bit to each, giving 1536 and 1280.
        int layerMask = 512;
        if (attackTarget.tag.Equals("Friend")) layerMask = 256;
        if (gameState.level == 3) {
            layerMask = 1536;
            if (attackTarget.tag.Equals("Friend")) layerMask = 1280;
        }
        direction.Normalize();
        if (!UnityEngine.Physics.Raycast(weapon.transform.position, direction, out hit, distance, layerMask)) return attackTarget.transform.position;
        if (hit.collider.gameObject.tag.StartsWith("Building")) {
            endWeapon();
            return new UnityEngine.Vector3(0, 0, 0);
        }
        return hit.point;
    }
    /// <summary>
    /// Clones the child named effectName under the object tagged specialeffectroot, at the source's
    /// position. The clone is kept in specialEffect so Update can move it along the beam and
    /// endWeapon can destroy it. Nothing happens when no such root exists. The first trail found in
    /// the clone is switched off.
    /// </summary>
    public virtual void instantiateSpecialEffect(string effectName, UnityEngine.GameObject source) {
        UnityEngine.GameObject effectRoot = UnityEngine.GameObject.FindWithTag("specialeffectroot");
        if (!effectRoot) return;
        UnityEngine.Transform effectTemplate = effectRoot.transform.Find(effectName);
        if (effectTemplate) specialEffect = (UnityEngine.GameObject)Instantiate(effectTemplate.gameObject, source.transform.position, source.transform.localRotation);
        if (specialEffect) {
            UnityEngine.TrailRenderer trail = (UnityEngine.TrailRenderer)specialEffect.GetComponentInChildren(typeof(UnityEngine.TrailRenderer));
            if (trail) trail.gameObject.active = false;
        }
    }
    /// <summary>
    /// Must be called once, right after the beam object is created. The level widens the beam by 20
    /// percent per level above 1, with caps: level 3 gives a factor of 1.4, so sw 0.5 becomes 0.7
    /// and ew 2 becomes 2.8, capped to 2.
    /// </summary>
    public virtual void setTarget(UnityEngine.GameObject source, UnityEngine.GameObject target, float impactHull, float impactShield, UnityEngine.GameObject master, float maxAngleIn, float maxRangeIn, int level, float sw, float ew, string se) {
        weapon = source;
        attackTarget = target;
        damageImpactHull = impactHull;
        damageImpactShield = impactShield;
        // Both ends start at the weapon, so the beam grows from zero length.
        lineRenderer.SetPosition(0, weapon.transform.position);
        lineRenderer.SetPosition(1, weapon.transform.position);
        if (!se.Equals(string.Empty)) instantiateSpecialEffect(se, source);
        float levelFactor = 1f + (level - 1) * 0.2f;
        float startWidth = sw * levelFactor;
        if (startWidth > 1f) startWidth = 1f;
        float endWidth = ew * levelFactor;
        if (endWidth > 2f) endWidth = 2f;
        lineRenderer.SetWidth(startWidth, endWidth);
        lineRenderer.enabled = true;
        beamActiveTime = 0;
        masterObject = master;
        audioSource.Play();
        // The first hit point is taken here, before maxAngle and maxRange are stored; beamTarget
        // does not read them.
        hitPoint = beamTarget();
        hitPointTime = UnityEngine.Time.time;
        maxAngle = maxAngleIn;
        maxRange = maxRangeIn;
        // Climbs at most two parents while they are tagged Enemy or Friend. A hit on a part nested
        // up to two levels deep still reaches the root that carries the damage scripts.
        UnityEngine.GameObject targetRoot = attackTarget;
        if (targetRoot.transform.parent) if (targetRoot.transform.parent.gameObject.tag.Equals("Enemy") || targetRoot.transform.parent.gameObject.tag.Equals("Friend")) targetRoot = targetRoot.transform.parent.gameObject;
        if (targetRoot.transform.parent) if (targetRoot.transform.parent.gameObject.tag.Equals("Enemy") || targetRoot.transform.parent.gameObject.tag.Equals("Friend")) targetRoot = targetRoot.transform.parent.gameObject;
        enemyScript = (EnemyScript)targetRoot.GetComponent(typeof(EnemyScript));
        shipScript = (ShipScript)targetRoot.GetComponent(typeof(ShipScript));
        debrisScript = (DebrisScript)targetRoot.GetComponent(typeof(DebrisScript));
    }
    /// <summary>
    /// Impact effects that carry a DestroyTimed component are not destroyed here; the special
    /// effect and this beam object always are.
    /// </summary>
    public virtual void endWeapon() {
        if (myEffectImpactShield && myEffectImpactShield.GetComponent(typeof(DestroyTimed)) == null) Destroy(myEffectImpactShield);
        if (myEffectImpactHull && myEffectImpactHull.GetComponent(typeof(DestroyTimed)) == null) Destroy(myEffectImpactHull);
        if (specialEffect) Destroy(specialEffect);
        Destroy(gameObject);
    }
    /// <summary>
    /// Ends at once when the target or weapon has been destroyed. While the game is paused nothing
    /// else runs, so beamActiveTime does not advance.
    /// </summary>
    public virtual void Update() {
        if (!attackTarget || !weapon) {
            endWeapon();
            return;
        }
        if (gameState.gamePaused) return;
        // Range and angle are rechecked only when the hit point is refreshed, so a target leaving
        // reach can stay hit for up to about 0.2 seconds.
        if (UnityEngine.Time.time - hitPointTime > 0.2f) {
            float distance = (attackTarget.transform.position - weapon.transform.position).magnitude;
            if (!isHitable(distance, attackTarget)) {
                endWeapon();
                return;
            }
            hitPoint = beamTarget();
            hitPointTime = UnityEngine.Time.time;
        }
        beamActiveTime += UnityEngine.Time.deltaTime;
        lineRenderer.SetPosition(0, weapon.transform.position);
        offset -= UnityEngine.Time.deltaTime;
        renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(offset, 0));
        // During the first animateTime seconds the far end and the special effect slide from the
        // weapon to the hit point, and no damage is dealt. At 0.1 of 0.2 seconds they sit halfway.
        if (beamActiveTime <= animateTime) {
            if (specialEffect) specialEffect.transform.position = UnityEngine.Vector3.Lerp(weapon.transform.position, hitPoint, beamActiveTime / animateTime);
            lineRenderer.SetPosition(1, UnityEngine.Vector3.Lerp(weapon.transform.position, hitPoint, beamActiveTime / animateTime));
            return;
        }
        if (specialEffect) specialEffect.transform.position = hitPoint;
        lineRenderer.SetPosition(1, hitPoint);
        // Slow-down beams pass the hull value, truncated to an integer, as the slow amount, and
        // pull debris toward the master instead of damaging it.
        if (slowDown) {
            if (enemyScript) enemyScript.slowDown((int)damageImpactHull);
            if (shipScript) shipScript.slowDown((int)damageImpactHull);
            if (debrisScript) debrisScript.traktor(masterObject);
        } else {
            // Shield state is read before damage, so the frame that drops the shield to zero still
            // shows the shield impact. Damage scales with frame time: a hull rate of 50 over a
            // 0.02 second frame deals 1 point.
            bool shieldHit = false;
            if (enemyScript) {
                if (enemyScript.shieldPoints > 0) shieldHit = true;
                enemyScript.doDamage(damageImpactHull * UnityEngine.Time.deltaTime, damageImpactShield * UnityEngine.Time.deltaTime, masterObject);
            }
            if (debrisScript) debrisScript.doDamage(damageImpactHull * UnityEngine.Time.deltaTime, damageImpactShield * UnityEngine.Time.deltaTime, masterObject);
            if (shipScript) {
                if (shipScript.shieldPoints > 0) shieldHit = true;
                shipScript.doDamage(damageImpactHull * UnityEngine.Time.deltaTime, damageImpactShield * UnityEngine.Time.deltaTime, masterObject);
            }
            if (shieldHit) {
                // At most one impact effect of each kind exists per beam. It is created only while
                // the frame rate is above the game's minimum, then moved to the hit point and
                // reactivated each frame.
                if (myEffectImpactShield == null && gameState.framerate > gameState.minFramerate) {
                    myEffectImpactShield = (UnityEngine.GameObject)Instantiate(effectImpactShield, hitPoint, transform.localRotation);
                    UnityEngine.AudioSource impactAudio = (UnityEngine.AudioSource)myEffectImpactShield.GetComponent(typeof(UnityEngine.AudioSource));
                    if (impactAudio) impactAudio.volume = UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f);
                }
                if (myEffectImpactShield) {
                    myEffectImpactShield.transform.position = hitPoint;
                    if (!myEffectImpactShield.active) myEffectImpactShield.SetActiveRecursively(true);
                }
            } else {
                if (myEffectImpactHull == null && gameState.framerate > gameState.minFramerate) {
                    myEffectImpactHull = (UnityEngine.GameObject)Instantiate(effectImpactHull, hitPoint, transform.localRotation);
                    UnityEngine.AudioSource impactAudio = (UnityEngine.AudioSource)myEffectImpactHull.GetComponent(typeof(UnityEngine.AudioSource));
                    if (impactAudio) impactAudio.volume = UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f);
                }
                if (myEffectImpactHull) {
                    myEffectImpactHull.transform.position = hitPoint;
                    if (!myEffectImpactHull.active) myEffectImpactHull.SetActiveRecursively(true);
                }
            }
        }
        // With the defaults the shot ends once more than 1.0 second of unpaused time has passed
        // since setTarget.
        if (beamActiveTime - animateTime > damageTime) endWeapon();
    }
}
