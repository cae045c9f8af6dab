/*
 * Sets up one weapon mount, whose stats come from its weaponType, and picks and fires at targets
 * for the ship or enemy that masterObject holds. checkThisEnemy is fed one enemy at a time and
 * keeps the nearest enemy plus a preferred hittable one. fire then uses these candidates, or an
 * explicit attack target, and clears them again, so each firing round starts fresh. A shot
 * instantiates waffenStrahl and passes damage, range and the mount's settings to its WeaponScript.
 * Awake has to run first, because it sets maxRange, the cooldown and the cached components.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponPointScript : MonoBehaviour
{
    public WeaponTypes weaponType;
    int weaponDamageHull;
    int weaponDamageShield;
    public bool weaponRotateble = false;
    public float rotationOffset;
    public GameObject waffenStrahl; //der einzelne Waffenstrahl
    /// <summary>
    /// Seconds between shots, compared with Time.time - lastFiredTime.
    /// </summary>
    float coolDownTime;
    float weaponMaxRange;

    public GameObject masterObject;

    public GameObject[] alternateFirePoints;
    public bool randomFire = false;

    /// <summary>
    /// Largest allowed angle in degrees between the mount's facing and the enemy's horizontal
    /// bearing. Awake raises it to 360 for rotating or angle-ignoring mounts.
    /// </summary>
    float maxAngle = 30;
    public bool ignoreAngle = false;
    /// <summary>
    /// These candidates are gathered by checkThisEnemy and reset at the end of each fire call that
    /// gets past the cooldown.
    /// </summary>
    GameObject currentClosestEnemy = null;
    GameObject lookAtEnemy = null;
    float lookAtEnemyDistance;
    float currentClosestDistance = 0;
    float lastFiredTime = 0;

    Light muendungsFeuer;
    ShipScript shipScript;
    EnemyScript enemyScript;
    /// <summary>
    /// How long after a shot the muzzle light stays on before fire switches it off. After each shot
    /// it is replaced by the WeaponScript's own value.
    /// </summary>
    float damageTime = 0.1f;
    float maxRange;
    GameState gameState;

    /// <summary>
    /// Index of the alternate fire point used last. It is incremented before use, so with three
    /// points the shots go to 1, 2, 0, 1, and so on.
    /// </summary>
    int lastFirePoint = 0;
    /// <summary>
    /// If masterObject carries both scripts, the value from enemyScript is the one kept.
    /// </summary>
    int type;
    GameObject attackTarget;

    int level = 1;
    float sw = 0.1f;
    float ew = 0.3f;
    string se = "";

    GameObject rotateToEnemy;

    GameObject bullet;

    /// <summary>
    /// Returns the remaining cooldown, never below zero. With a cooldown of 6 and the last shot 2
    /// seconds ago, the result is 4.
    /// </summary>
    public virtual float firesIn()
    {
        float returnValue = coolDownTime - (Time.time - lastFiredTime);

        if (returnValue < 0)
            returnValue = 0;

        return returnValue;
    }

    public virtual float getCoolDownTime()
    {
        return coolDownTime;
    }

    /// <summary>
    /// Restarts the cooldown without firing.
    /// </summary>
    public virtual void resetLastFiredTime()
    {
        lastFiredTime = Time.time;
    }

    public virtual void Awake()
    {

        // A weaponType without a case here leaves damage, cooldown and range at zero. The Traktor,
        // ImpulsEB, TransformPosbi, Transform and Intervall cases leave se at its initial value.
        switch (weaponType)
        {
            case WeaponTypes.SuperTester:
                weaponDamageHull = 10000;
                weaponDamageShield = 20000;
                coolDownTime = 0.1f;
                weaponMaxRange = 4;
                level = 1;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;

            case WeaponTypes.Desintegrator1:
                weaponDamageHull = 100;
                weaponDamageShield = 20;
                coolDownTime = 6;
                weaponMaxRange = 1.4f;
                level = 1;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;
            case WeaponTypes.Desintegrator2:
                weaponDamageHull = 150;
                weaponDamageShield = 40;
                coolDownTime = 5;
                weaponMaxRange = 1.4f;
                level = 2;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;
            case WeaponTypes.Desintegrator3:
                weaponDamageHull = 200;
                weaponDamageShield = 60;
                coolDownTime = 5;
                weaponMaxRange = 1.4f;
                level = 3;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;

            case WeaponTypes.Thermo1:
                weaponDamageHull = 20;
                weaponDamageShield = 100;
                coolDownTime = 2;
                weaponMaxRange = 2.1f;
                level = 1;
                sw = 0.1f;
                ew = 0.15f;
                se = "thermostrahleffect";
                break;
            case WeaponTypes.Thermo2:
                weaponDamageHull = 35;
                weaponDamageShield = 150;
                coolDownTime = 1.5f;
                weaponMaxRange = 2.1f;
                level = 2;
                sw = 0.1f;
                ew = 0.15f;
                se = "thermostrahleffect";
                break;
            case WeaponTypes.Thermo3:
                weaponDamageHull = 50;
                weaponDamageShield = 200;
                coolDownTime = 1;
                weaponMaxRange = 2.1f;
                level = 3;
                sw = 0.1f;
                ew = 0.15f;
                se = "thermostrahleffect";
                break;

            case WeaponTypes.Traktor1:
                weaponDamageHull = 50;
                weaponDamageShield = 30;
                coolDownTime = 1.5f;
                weaponMaxRange = 2.1f;
                level = 1;
                sw = 0.1f;
                ew = 1;
                break;
            case WeaponTypes.Traktor2:
                weaponDamageHull = 70;
                weaponDamageShield = 55;
                coolDownTime = 1;
                weaponMaxRange = 2.1f;
                level = 2;
                sw = 0.1f;
                ew = 1;
                break;
            case WeaponTypes.Traktor3:
                weaponDamageHull = 90; 
                weaponDamageShield = 80;
                coolDownTime = 0.5f;
                weaponMaxRange = 2.1f;
                level = 3;
                sw = 0.1f;
                ew = 1;
                break;

            case WeaponTypes.ImpulsE1:
                weaponDamageHull = 50; 
                weaponDamageShield = 100;
                coolDownTime = 0.5f;
                weaponMaxRange = 2;
                level = 1;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.ImpulsE2:
                weaponDamageHull = 60;
                weaponDamageShield = 120;
                coolDownTime = 0.5f;
                weaponMaxRange = 2;
                level = 2;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.ImpulsE3:
                weaponDamageHull = 75;
                weaponDamageShield = 150;
                coolDownTime = 0.4f;
                weaponMaxRange = 2;
                level = 3;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.ImpulsEB1:
                weaponDamageHull = 50;
                weaponDamageShield = 100;
                coolDownTime = 0.6f;
                weaponMaxRange = 3.0f;
                level = 1;
                sw = 0.1f;
                ew = 0.1f;
                break;

            case WeaponTypes.ImpulsE4:
                weaponDamageHull = 25;
                weaponDamageShield = 50;
                coolDownTime = 0.2f;
                weaponMaxRange = 1.5f;
                level = 4;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.ImpulsE5:
                weaponDamageHull = 40;
                weaponDamageShield = 80;
                coolDownTime = 0.2f;
                weaponMaxRange = 1.5f;
                level = 5;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.ImpulsE6:
                weaponDamageHull = 60;
                weaponDamageShield = 120;
                coolDownTime = 0.2f;
                weaponMaxRange = 1.5f;
                level = 6;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.DesintegratorLand1:
                weaponDamageHull = 100;
                weaponDamageShield = 20;
                coolDownTime = 3;
                weaponMaxRange = 3.2f;
                level = 1;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;
            case WeaponTypes.DesintegratorLand2:
                weaponDamageHull = 150;
                weaponDamageShield = 40;
                coolDownTime = 2;
                weaponMaxRange = 3.2f;
                level = 2;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;
            case WeaponTypes.DesintegratorLand3:
                weaponDamageHull = 200;
                weaponDamageShield = 60;
                coolDownTime = 1;
                weaponMaxRange = 3.2f;
                level = 3;
                sw = 0.1f;
                ew = 0.3f;
                se = "desintegratoreffect";
                break;

            case WeaponTypes.ThermoLand1:
                weaponDamageHull = 20;
                weaponDamageShield = 100;
                coolDownTime = 3;
                weaponMaxRange = 3.2f;
                level = 1;
                sw = 0.1f;
                ew = 0.15f;
                se = "thermostrahleffect";
                break;
            case WeaponTypes.ThermoLand2:
                weaponDamageHull = 35;
                weaponDamageShield = 150;
                coolDownTime = 2;
                weaponMaxRange = 3.2f;
                level = 2;
                sw = 0.1f;
                ew = 0.15f;
                se = "thermostrahleffect";
                break;
            case WeaponTypes.ThermoLand3:
                weaponDamageHull = 50;
                weaponDamageShield = 200;
                coolDownTime = 1;
                weaponMaxRange = 3.2f;
                level = 3;
                sw = 0.1f;
                ew = 0.15f;
                se = "thermostrahleffect";
                break;

            case WeaponTypes.ImpulsLand1:
                weaponDamageHull = 130;
                weaponDamageShield = 130;
                coolDownTime = 0.5f;
                weaponMaxRange = 3.2f;
                level = 1;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.TransformPosbi:
                weaponDamageHull = 5000;
                weaponDamageShield = 5000;
                coolDownTime = 30;
                weaponMaxRange = 30;
                level = 1;
                sw = 0.1f;
                ew = 0.5f;
                break;

            case WeaponTypes.Impuls1:
                weaponDamageHull = 50;
                weaponDamageShield = 100;
                coolDownTime = 1;
                weaponMaxRange = 2.1f;
                level = 1;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;
            case WeaponTypes.Impuls2:
                weaponDamageHull = 60;
                weaponDamageShield = 120;
                coolDownTime = 0.7f;
                weaponMaxRange = 2.1f;
                level = 2;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;
            case WeaponTypes.Impuls3:
                weaponDamageHull = 75;
                weaponDamageShield = 150;
                coolDownTime = 0.4f;
                weaponMaxRange = 2.1f;
                level = 3;
                sw = 0.1f;
                ew = 0.1f;
                se = "impulsstrahleffect";
                break;

            case WeaponTypes.ImpulsEB2:
                weaponDamageHull = 75;
                weaponDamageShield = 150;
                coolDownTime = 0.4f;
                weaponMaxRange = 3;
                level = 2;
                sw = 0.2f;
                ew = 0.2f;
                break;

            case WeaponTypes.ImpulsEB3:
                weaponDamageHull = 100;
                weaponDamageShield = 200;
                coolDownTime = 0.3f;
                weaponMaxRange = 3;
                level = 3;
                sw = 0.2f;
                ew = 0.2f;
                break;

            case WeaponTypes.Transform1:
                weaponDamageHull = 10000;
                weaponDamageShield = 10000;
                coolDownTime = 20;
                weaponMaxRange = 2.1f;
                level = 1;
                sw = 0.1f;
                ew = 0.5f;
                break;
            case WeaponTypes.Transform2:
                weaponDamageHull = 10000;
                weaponDamageShield = 10000;
                coolDownTime = 15;
                weaponMaxRange = 2.1f;
                level = 2;
                sw = 0.1f;
                ew = 0.5f;
                break;
            case WeaponTypes.Transform3:
                weaponDamageHull = 10000;
                weaponDamageShield = 10000;
                coolDownTime = 10;
                weaponMaxRange = 2.1f;
                level = 3;
                sw = 0.1f;
                ew = 0.5f;
                break;

            case WeaponTypes.Intervall1:
                weaponDamageHull = 200;
                weaponDamageShield = 200;
                coolDownTime = 0.6f;
                weaponMaxRange = 1.5f;
                level = 1;
                sw = 0.3f;
                ew = 0.6f;
                break;
            case WeaponTypes.Intervall2:
                weaponDamageHull = 400;
                weaponDamageShield = 400;
                coolDownTime = 0.5f;
                weaponMaxRange = 3;
                level = 2;
                sw = 0.3f;
                ew = 0.6f;
                break;

        }

        gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
        muendungsFeuer = (Light)gameObject.GetComponent(typeof(Light));
        shipScript = (ShipScript)masterObject.GetComponent(typeof(ShipScript));
        enemyScript = (EnemyScript)masterObject.GetComponent(typeof(EnemyScript));

        // Turns the table range into the distance used by every range check. For example, 1.4
        // gives 6.25 × 1.4 + 3.125 = 11.875, and 2.1 gives 16.25.
        maxRange = 6.25f * weaponMaxRange + 3.125f;

        // Each mount's Awake runs this check, so the ship ends up with the largest raw
        // weaponMaxRange of its mounts, not the scaled maxRange.
        if (shipScript && weaponMaxRange >= shipScript.weaponRange)
            shipScript.weaponRange = weaponMaxRange;

        // All muzzle lights start off. fire turns on the light of the point that shoots.
        muendungsFeuer.enabled = false;

        // Every alternate fire point needs a Light component, because its enabled flag is set
        // without a null check.
        for (int i = 0; i < alternateFirePoints.Length; i++)
        {
            Light firePointLight = (Light)alternateFirePoints[i].GetComponent(typeof(Light));
            firePointLight.enabled = false;
        }

        if (shipScript)
            type = shipScript.type;

        if (enemyScript)
            type = enemyScript.type;

        // Quaternion.Angle never exceeds 180, so 360 disables the angle limit.
        if (weaponRotateble)
            maxAngle = 360;

        if (ignoreAngle)
            maxAngle = 360;
    }

    public virtual void setLookAtEnemy(GameObject target)
    {
        rotateToEnemy = target;
    }
    
    /// <summary>
    /// Turns the parent only around the vertical axis toward rotateToEnemy. The target's height is
    /// replaced by the parent's own, and rotationOffset is added as extra yaw.
    /// </summary>
    public virtual void Update()
    {
        if (weaponRotateble && rotateToEnemy)
        {
            transform.parent.rotation = Quaternion.LookRotation(new Vector3(rotateToEnemy.transform.position.x, transform.parent.position.y, rotateToEnemy.transform.position.z) - transform.parent.position, Vector3.up) * Quaternion.Euler(0, rotationOffset, 0);
        }
    }

    /// <summary>
    /// Checks, in order, range, angle, the enemy's own isHitable flag and a level-5 rule. That rule
    /// rejects invisible enemies for ship mounts whose ship lacks laurinDetector. An enemy without
    /// an EnemyScript passes every check after the angle.
    /// </summary>
    public virtual bool isHitable(float distance, GameObject enemy)
    {
        if(distance <= maxRange)
        {
            // Using the mount's own height here makes only the horizontal bearing count.
            Quaternion enemyPosition = Quaternion.LookRotation(new Vector3(enemy.transform.position.x, transform.position.y, enemy.transform.position.z) - transform.position, Vector3.up);
            float winkel = Quaternion.Angle(transform.rotation, enemyPosition);
            // The angle is at most 180, so rotating and angle-ignoring mounts (360) always pass.

            if (winkel > maxAngle)
                return false;
            else
            {
                EnemyScript enemyScript2 = (EnemyScript)enemy.GetComponent(typeof(EnemyScript));

                if (enemyScript2 && !enemyScript2.isHitable)
                    return false;
                else
                {
                    if (gameState.level == 5 && enemyScript2 && enemyScript2.isInvisible && shipScript && !shipScript.laurinDetector)
                        return false;

                    return true;
                }
            }
        }

        return false;
    }

    public virtual void setAttackTarget(GameObject enemy)
    {
        attackTarget = enemy;
    }

    public virtual bool canCollectDebris()
    {

        switch (weaponType)
        {
            case WeaponTypes.Traktor1:
            case WeaponTypes.Traktor2:
            case WeaponTypes.Traktor3:
                return true;
        }

        return false;
    }

    public virtual bool canDestroyDebris()
    {

        switch (weaponType)
        {
            case WeaponTypes.Desintegrator1:
            case WeaponTypes.Desintegrator2:
            case WeaponTypes.Desintegrator3:
                return true;
        }

        return false;
    }

    public virtual void setDebrisTarget(GameObject enemy)
    {

        switch (weaponType)
        {
            case WeaponTypes.Desintegrator1:
            case WeaponTypes.Desintegrator2:
            case WeaponTypes.Desintegrator3:
            case WeaponTypes.Traktor1:
            case WeaponTypes.Traktor2:
            case WeaponTypes.Traktor3:
                attackTarget = enemy;
                break;
        }
    }

    /// <summary>
    /// Skips TransformPosbi mounts, mounts still cooling down, and mounts with an explicit attack
    /// target. lookAtEnemy follows the nearest enemy whether or not it can be hit, while
    /// currentClosestEnemy holds only a hittable, preferred enemy.
    /// </summary>
    public virtual void checkThisEnemy(GameObject enemy)
    {
        if (weaponType == WeaponTypes.TransformPosbi)
            return;

        if (Time.time - lastFiredTime <= coolDownTime)
            return;

        if (attackTarget)
            return;

        float currentDistance = (enemy.transform.position - transform.position).magnitude;

        if (lookAtEnemy == null)
        {
            lookAtEnemyDistance = currentDistance;
            lookAtEnemy = enemy;
        }
        else if (currentDistance < lookAtEnemyDistance)
        {
            lookAtEnemyDistance = currentDistance;
            lookAtEnemy = enemy;
        }      

        if (currentClosestEnemy == null)
        {
            // The distance is stored even when the enemy is rejected; the next call overwrites it,
            // because the candidate is still null.
            currentClosestDistance = (enemy.transform.position - transform.position).magnitude;
            if (isHitable(currentClosestDistance, enemy))
                currentClosestEnemy = enemy;
        }
        else if (isHitable(currentDistance, enemy))
        {

            EnemyScript enemyScript2 = (EnemyScript)enemy.GetComponent(typeof(EnemyScript));
            EnemyScript currentClosestEnemyScript = (EnemyScript)currentClosestEnemy.GetComponent(typeof(EnemyScript));

            if (enemyScript2 && currentClosestEnemyScript)
            {
                // A weapon whose shield damage exceeds its hull damage switches to an enemy that
                // still has shields. The next branch makes a hull-heavy weapon switch to an
                // unshielded one. For example, Thermo1 (20/100) prefers shielded enemies and
                // Desintegrator1 (100/20) unshielded ones. Equal damage, as with Intervall, falls
                // through to distance alone.
                if (enemyScript2.shieldPoints > 0 && currentClosestEnemyScript.shieldPoints <= 0 && weaponDamageShield > weaponDamageHull)
                {
                    currentClosestEnemy = enemy;
                    currentClosestDistance = currentDistance;
                }
                else if (enemyScript2.shieldPoints <= 0 && currentClosestEnemyScript.shieldPoints > 0 && weaponDamageShield < weaponDamageHull)
                {
                    currentClosestEnemy = enemy;
                    currentClosestDistance = currentDistance;
                }
                else if (currentDistance < currentClosestDistance)
                {
                    // A closer enemy replaces the candidate only when both enemies share the same
                    // shield state. Otherwise the shield preference above decides.
                    if ((enemyScript2.shieldPoints <= 0 && currentClosestEnemyScript.shieldPoints <= 0) || (enemyScript2.shieldPoints > 0 && currentClosestEnemyScript.shieldPoints > 0))
                    {
                        currentClosestEnemy = enemy;
                        currentClosestDistance = currentDistance;
                    }
                }
            }
            else if (!(currentDistance > currentClosestDistance) && !(UnityEngine.Random.Range(1.0f, 2.0f) <= 1.5f))
            {
                currentClosestDistance = currentDistance;
                currentClosestEnemy = enemy;
            }
        }
    }

    /// <summary>
    /// Distance check only, with no angle or visibility rules, unlike isHitable.
    /// </summary>
    public virtual bool enemyInRange(GameObject enemy)
    {
        if ((enemy.transform.position - transform.position).magnitude > maxRange)
            return false;
        else
            return true;
    }

    public virtual void fire()
    {
        // This runs on every call, even during cooldown, so the light goes out only if fire keeps
        // being called after a shot.
        if (Time.time - lastFiredTime >= damageTime)
        {
            if (muendungsFeuer.active)
                muendungsFeuer.enabled = false;
        }

        // TransformPosbi mounts fire only through manualfire.
        if (weaponType == WeaponTypes.TransformPosbi)
            return;

        if(attackTarget)
            lookAtEnemy = attackTarget;

        // The turn target is chosen in the order attack target, hittable candidate, nearest enemy.
        // It is set before the cooldown check, so the mount keeps tracking while it recharges.
        if(weaponRotateble)
        {
            if (attackTarget)
                rotateToEnemy = attackTarget;
            else if (currentClosestEnemy)
                rotateToEnemy = currentClosestEnemy;
            else if (lookAtEnemy)
                rotateToEnemy = lookAtEnemy;
        }

        // Returning here keeps the candidates for the next call; checkThisEnemy adds none during
        // cooldown.
        if (Time.time - lastFiredTime <= coolDownTime)
            return;

       
        // The attack target replaces the candidate only if it can be hit now. Since checkThisEnemy
        // gathers nothing while an attack target is set, an unhittable attack target normally
        // leads to no shot.
        if (attackTarget)
        {
            float checkDistance = (attackTarget.transform.position - transform.position).magnitude;
            if (isHitable(checkDistance, attackTarget))
                currentClosestEnemy = attackTarget;
        }

        if (currentClosestEnemy)
        {
            // randomFire skips about half the shots. The early return also keeps the candidates,
            // because the reset at the end is bypassed.
            if (randomFire && !(UnityEngine.Random.Range(1.0f, 2.0f) <= 1.5f))
                return;

            GameObject feuerOrt = gameObject;

            if (alternateFirePoints.Length > 0)
            {
                lastFirePoint++;

                if (lastFirePoint >= alternateFirePoints.Length)
                    lastFirePoint = 0;

                feuerOrt = alternateFirePoints[lastFirePoint];
                // From here on, the muzzle light that gets switched off is the last fire point's
                // light, not the mount's own.
                muendungsFeuer = (Light)feuerOrt.GetComponent(typeof(Light));
            }
            

            // The beam spawns with no rotation; its direction is left to WeaponScript, which
            // receives the fire point and the target.
            bullet = (GameObject)Instantiate(waffenStrahl, feuerOrt.transform.position, Quaternion.Euler(0, 0, 0));

            lastFiredTime = Time.time;

            muendungsFeuer.enabled = true;

            WeaponScript ws = (WeaponScript)bullet.GetComponent(typeof(WeaponScript));
            if(ws)
            {
                ws.setTarget(feuerOrt, currentClosestEnemy, weaponDamageHull, weaponDamageShield, masterObject, maxAngle, maxRange, level,sw,ew, se);
                damageTime = ws.getDamageTime();
            }

            // Every weapon except the Traktor types marks the ship as an aggressor.
            if (shipScript && weaponType != WeaponTypes.Traktor1 && weaponType != WeaponTypes.Traktor2 && weaponType != WeaponTypes.Traktor3)
                shipScript.setAggressor();

            // An invisible enemy mount reveals itself only when its target ship has
            // laurinDetector, and only if it is not set to stay invisible on attack.
            if (enemyScript && enemyScript.isInvisible && !enemyScript.stayInvisibleOnAttack)
            {
                ShipScript targetShip = (ShipScript)currentClosestEnemy.GetComponent(typeof(ShipScript));
                if(targetShip && targetShip.laurinDetector)
                    enemyScript.setInvisible(false);
            }
        }

        // Fixed mounts instead turn the whole ship or enemy toward the target, using the same
        // priority order as rotating mounts.
        if (!weaponRotateble)
        {
            if (attackTarget)
            {
                if (shipScript)
                    shipScript.lookAtTargetObject = attackTarget;

                if (enemyScript)
                    enemyScript.currentWeaponTarget = attackTarget;
            }
            else if (currentClosestEnemy)
            {
                if (shipScript)
                    shipScript.lookAtTargetObject = currentClosestEnemy;

                if (enemyScript)
                    enemyScript.currentWeaponTarget = currentClosestEnemy;
            }
            else if (lookAtEnemy)
            {
                if (shipScript)
                    shipScript.lookAtTargetObject = lookAtEnemy;

                if (enemyScript)
                    enemyScript.currentWeaponTarget = lookAtEnemy;
            }
        }

        // Clearing both means that checkThisEnemy has to gather candidates afresh before the next
        // shot.
        currentClosestEnemy = null;
        lookAtEnemy = null;
    }


    /// <summary>
    /// Fires straight at the given target. It ignores the cooldown, range, angle, hittability,
    /// randomFire and alternate fire points, and leaves the muzzle light alone, but it still
    /// restarts the cooldown that fire and checkThisEnemy observe.
    /// </summary>
    public virtual void manualfire(GameObject target)
    {
        GameObject feuerOrt = gameObject;

        rotateToEnemy = target;

        bullet = (GameObject)Instantiate(waffenStrahl, feuerOrt.transform.position, Quaternion.Euler(0, 0, 0));

        lastFiredTime = Time.time;

        WeaponScript ws = (WeaponScript)bullet.GetComponent(typeof(WeaponScript));
        if (ws)
        {
            ws.setTarget(feuerOrt, target, weaponDamageHull, weaponDamageShield, masterObject, maxAngle, maxRange, level, sw, ew, se);
            damageTime = ws.getDamageTime();
        }       
    }
}
