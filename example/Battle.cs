/*
 * Builds each battle scene in code. Battle sets up an overhead orthographic camera carrying
 * UILayout, CameraMoveScript and kampf1Script, then the HUD, the hex field and default values for
 * kampf1Script's arrays. It then fills a Kit with the shared explosion, debris and beam prefabs
 * and hands it to the chapter's level method, which picks the player's units, the enemy templates
 * and the waves. Unit, Enemy and their helpers turn plain numbers into ShipScript and EnemyScript
 * objects with weapon points, shields, flames and colliders. Cell turns map coordinates into world
 * positions, so markers, the base and the asteroids line up with the field. After the level method
 * returns, Battle passes every build object, build selector and enemy template through Prefab.
 */
using UnityEngine;

/// <summary>
/// The battles kampf1 ... kampf9: the camera with kampf1Script and its HUD, the hex map, the
/// player's units, the enemy templates and what each chapter's rules look up.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Layer numbers assigned through Collider: friendly units and the base go on 13, enemies on 9,
    /// and wrecks and the field on 0.
    /// </summary>
    const int Selectable = 8, EnemyLayer = 9, FriendlyUnits = 13;
    /// <summary>
    /// Spacing of the hex map in world units; Cell, the field's scale and the asteroid ring are all
    /// derived from it.
    /// </summary>
    const float Pitch = 6.25f;

    /// <summary>The hex map: cell (12,20) at the origin of the battlefield.</summary>
    static readonly Vector3 MapOrigin = new Vector3(0, 0, -130);

    /// <summary>World position of a map cell, as kampf1Script computes it.</summary>
    static Vector3 Cell(int x, int y, float height = 0)
    {
        // Each column steps Pitch * 0.866 = 5.4125 along x and each row steps Pitch / 2 = 3.125
        // along z, so neighbouring cells are two rows apart in the same column or one row apart in
        // the next column. Example: Cell(14, 52, 1.5) = (2 * 5.4125, 1.5, -130 + 32 * 3.125) =
        // (10.825, 1.5, -30).
        return MapOrigin + new Vector3((x - 12) * Pitch * 0.866f, height, (y - 20) * Pitch / 2);
    }

    static BoxCollider Collider(GameObject go, float size, int layer)
    {
        // The box is size by 2 by size in local units. Callers can still change the returned box,
        // as Battle does when it shrinks the field's box.
        go.layer = layer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(size, 2, size);
        return box;
    }

    static GameObject Explosion(string name)
    {
        // Builds the explosion template. The timed scripts get 1.5 and 0.5, the smoke child starts
        // inactive and the fragment gets a random force of 4 on x and z. The finished object goes
        // through Prefab, and the caller keeps whatever Prefab returns.
        GameObject boom = Obj(name);
        boom.AddComponent<AudioSource>();
        boom.AddComponent<Ast_destroyThisTimed>().destroyTime = 1.5f;
        boom.AddComponent<SM_animSpeedRandomizer>();
        boom.AddComponent<Animation>().clip = new AnimationClip { name = "explode" };
        boom.AddComponent<EnableTimed>().enabletime = 0.5f;
        Obj("smoke", boom).active = false;
        Ast_moveThisAdvanced fragment = Obj("fragment", boom).AddComponent<Ast_moveThisAdvanced>();
        fragment.forceXRnd = fragment.forceZRnd = 4;
        return Prefab(boom);
    }

    static GameObject Wreck(string name, GameObject explosion)
    {
        // A wreck is a 3-unit box on layer 0 that carries the explosion it is given, which is why
        // Battle builds the explosion before it.
        GameObject debris = Prefab(Obj(name, null, "Debris"));
        debris.AddComponent<DebrisScript>().explosion = explosion;
        debris.AddComponent<DebrisTrudel>();
        Collider(debris, 3, 0);
        return debris;
    }

    /// <summary>The beam a weapon point fires: WeaponScript with its line and sound.</summary>
    static GameObject Beam(string name, bool tractor)
    {
        // Battle builds two beams here, waffenStrahl and traktorStrahl. Each beam carries its own
        // hull and shield impact templates, named after the beam, for example
        // traktorStrahlHitHull.
        GameObject beam = Prefab(Obj(name));
        WeaponScript weapon = beam.AddComponent<WeaponScript>();
        beam.AddComponent<LineRenderer>();
        beam.AddComponent<AudioSource>();
        weapon.slowDown = tractor;
        weapon.effectImpactHull = Prefab(Obj(name + "HitHull"));
        weapon.effectImpactHull.AddComponent<DestroyTimed>().destroytime = 0.5f;
        weapon.effectImpactShield = Prefab(Obj(name + "HitShield"));
        weapon.effectImpactShield.AddComponent<SM_materialAlphaFader>();
        weapon.effectImpactShield.AddComponent<MeshRenderer>();
        return beam;
    }

    static GameObject WeaponPoint(GameObject master, string name, WeaponTypes type, GameObject beam, bool turret)
    {
        // The point sits on a mount. With mount and point unrotated and unscaled, the point's
        // offset from the ship is (0, 0.5, 2) in local units.
        GameObject mount = Obj(name + "Mount", new Vector3(0, 0.5f, 1), master);
        GameObject point = Obj(name, new Vector3(0, 0, 1), mount);
        point.AddComponent<Light>();
        WeaponPointScript weapon = point.AddComponent<WeaponPointScript>();
        weapon.weaponType = type;
        weapon.waffenStrahl = beam;
        weapon.masterObject = master;
        weapon.weaponRotateble = turret;
        weapon.alternateFirePoints = new GameObject[0];
        return point;
    }

    static GameObject[] Points(GameObject ship, string level, GameObject beam, bool turret, params WeaponTypes[] types)
    {
        // Makes one weapon point per type, in order, named weapon + level + index. Unit passes one
        // type per level, giving weaponL10, weaponL20 and weaponL30; enemies get weaponE0,
        // weaponE1 and so on.
        var points = new GameObject[types.Length];
        for (int i = 0; i < types.Length; i++) points[i] = WeaponPoint(ship, "weapon" + level + i, types[i], beam, turret);
        return points;
    }

    /// <summary>A player's unit: ShipScript, shield, weapon points for three levels, collider.</summary>
    static ShipScript Unit(string name, int price, WeaponTypes[] weapons, GameObject beam, Kit kit, float hull, int engineMaxLevel, int flyingFrom)
    {
        // weapons must hold at least three types, because indexes 0, 1 and 2 feed weapon levels 1,
        // 2 and 3. Every unit gets the same three-step shield tables (200 points at 10 recovery,
        // 400 at 20, 700 at 30) and the kit's one explosion and debris.
        GameObject ship = Obj(name);
        ShipScript unit = ship.AddComponent<ShipScript>();
        ship.AddComponent<AudioSource>();
        unit.price = price;
        unit.hullMaxPoints = hull;
        unit.engineMaxLevel = engineMaxLevel;
        unit.minEngineLevelForFlying = flyingFrom;
        unit.shield = Obj("shield", ship);
        unit.shield.AddComponent<MeshRenderer>();
        unit.shieldMaxPoints = new float[] { 200, 400, 700 };
        unit.shieldRecoveryRate = new float[] { 10, 20, 30 };
        unit.engineUprades = new GameObject[0];
        unit.weaponUpgrades = new GameObject[0];
        unit.weaponPointsLevel1 = Points(ship, "L1", beam, true, weapons[0]);
        unit.weaponPointsLevel2 = Points(ship, "L2", beam, true, weapons[1]);
        unit.weaponPointsLevel3 = Points(ship, "L3", beam, true, weapons[2]);
        unit.explosion = kit.explosion;
        unit.debris = kit.debris;
        unit.rotateable = true;
        unit.enableBanking = true;
        // Each unit gets its own hit-point bar named after it, for example GladiatorHitPoints.
        unit.hitPointTemplate = HitPointBar(name + "HitPoints");
        // A 5-unit box on friendly layer 13, the same size enemies get on layer 9.
        Collider(ship, 5, FriendlyUnits);
        return unit;
    }

    static GameObject HitPointBar(string name)
    {
        // Back and front are both 40 by 4. The front is a child of the back, and only the back's
        // object goes through Prefab.
        GUITexture back = HudTexture(name, 40, 4);
        HudTexture(name + "Front", 40, 4, back.gameObject);
        return Prefab(back.gameObject);
    }

    static GameObject Flames(GameObject ship, string name)
    {
        // Every flame sits 2.5 units behind the ship's origin along local z. Ships with several
        // engines stack their flames on this one spot, and only the names differ.
        GameObject flame = Obj(name, new Vector3(0, 0, -2.5f), ship);
        flame.AddComponent<SM_UVScroller>();
        flame.AddComponent<MeshRenderer>();
        return flame;
    }

    static ShipScript Gladiator(Kit kit)
    {
        // The numbers after the weapons are price 300, hull 1000, engine max level 3 and flying
        // from engine level 2.
        ShipScript unit = Unit("Gladiator", 300, new[] { WeaponTypes.Desintegrator1, WeaponTypes.Desintegrator2, WeaponTypes.Desintegrator3 }, kit.beam, kit, 1000, 3, 2);
        unit.gameObject.AddComponent<GladiatorMotor>().Triebwerk = Flames(unit.gameObject, "Triebwerk");
        return unit;
    }

    static ShipScript Korvette(Kit kit)
    {
        // Price 500 and hull 800, with engines up to level 2 and flying from level 1. Its motor
        // takes six separate flame objects.
        ShipScript unit = Unit("Korvette", 500, new[] { WeaponTypes.Impuls1, WeaponTypes.Impuls2, WeaponTypes.Impuls3 }, kit.beam, kit, 800, 2, 1);
        KorvetteMotor motor = unit.gameObject.AddComponent<KorvetteMotor>();
        motor.Triebwerk1 = Flames(unit.gameObject, "Triebwerk1");
        motor.Triebwerk2 = Flames(unit.gameObject, "Triebwerk2");
        motor.Triebwerk3 = Flames(unit.gameObject, "Triebwerk3");
        motor.Triebwerk4 = Flames(unit.gameObject, "Triebwerk4");
        motor.Triebwerk5 = Flames(unit.gameObject, "Triebwerk5");
        motor.Triebwerk6 = Flames(unit.gameObject, "Triebwerk6");
        return unit;
    }

    static ShipScript Tarah(Kit kit)
    {
        // Tarah is the only unit given kit.tractor, so all three of its weapon levels fire the
        // beam built with slowDown set. Price 800, hull 2500.
        ShipScript unit = Unit("Tarah", 800, new[] { WeaponTypes.Traktor1, WeaponTypes.Traktor2, WeaponTypes.Traktor3 }, kit.tractor, kit, 2500, 2, 1);
        unit.gameObject.AddComponent<TarahMotor>().Triebwerk = Flames(unit.gameObject, "Triebwerk");
        return unit;
    }

    static ShipScript Waffenplattform(Kit kit)
    {
        // Price 600 and hull 1500; both flyingFrom and engineMaxLevel are 2.
        ShipScript unit = Unit("Waffenplattform", 600, new[] { WeaponTypes.ThermoLand1, WeaponTypes.ThermoLand2, WeaponTypes.ThermoLand3 }, kit.beam, kit, 1500, 2, 2);
        WaffenplatformMotor motor = unit.gameObject.AddComponent<WaffenplatformMotor>();
        motor.Triebwerk1 = Flames(unit.gameObject, "Triebwerk1");
        motor.Triebwerk2 = Flames(unit.gameObject, "Triebwerk2");
        return unit;
    }

    static ShipScript SpaceJet(Kit kit)
    {
        ShipScript unit = Unit("SpaceJet", 400, new[] { WeaponTypes.ImpulsE1, WeaponTypes.ImpulsE2, WeaponTypes.ImpulsE3 }, kit.beam, kit, 600, 2, 1);
        // One flame for engine level 1 and two for level 2, matching engineMaxLevel 2.
        SpaceJetMotorScript motor = unit.gameObject.AddComponent<SpaceJetMotorScript>();
        motor.TriebwerkLevel1 = new[] { Flames(unit.gameObject, "TriebwerkA") };
        motor.TriebwerkLevel2 = new[] { Flames(unit.gameObject, "TriebwerkB"), Flames(unit.gameObject, "TriebwerkC") };
        return unit;
    }

    static ShipScript LightningJet(Kit kit)
    {
        // One flame array per engine level, three in all, for engineMaxLevel 3.
        ShipScript unit = Unit("LightningJet", 700, new[] { WeaponTypes.ImpulsE4, WeaponTypes.ImpulsE5, WeaponTypes.ImpulsE6 }, kit.beam, kit, 800, 3, 1);
        LightningJetMotorScript motor = unit.gameObject.AddComponent<LightningJetMotorScript>();
        motor.TriebwerkLevel1 = new[] { Flames(unit.gameObject, "TriebwerkA") };
        motor.TriebwerkLevel2 = new[] { Flames(unit.gameObject, "TriebwerkB") };
        motor.TriebwerkLevel3 = new[] { Flames(unit.gameObject, "TriebwerkC") };
        return unit;
    }

    /// <summary>The flagship with the transform gun; it is slow.</summary>
    static ShipScript GoodHope(Kit kit)
    {
        // Price 1500 and hull 5000, the highest values of all units here, with engineMaxLevel 1.
        // It reuses the Waffenplattform motor and its two flames.
        ShipScript unit = Unit("GoodHope", 1500, new[] { WeaponTypes.Transform1, WeaponTypes.Transform2, WeaponTypes.Transform3 }, kit.beam, kit, 5000, 1, 1);
        WaffenplatformMotor motor = unit.gameObject.AddComponent<WaffenplatformMotor>();
        motor.Triebwerk1 = Flames(unit.gameObject, "Triebwerk1");
        motor.Triebwerk2 = Flames(unit.gameObject, "Triebwerk2");
        return unit;
    }

    /// <summary>A mother ship that stays where it is; destroying every one wins the chapter.</summary>
    static EnemyScript MotherShip(Kit kit, GameObject go, string name)
    {
        // The name is set before Enemy runs because Enemy names the hit-point bar after go.name,
        // giving Topsider-MutterschiffHitPoints in Level1. The mother ship has hull 3000, shield
        // 2000, worth 2000, one Thermo2 weapon and null debris.
        go.name = name;
        go.tag = "Enemy";
        EnemyScript mother = Enemy(go, 3000, 2000, 2000, kit.beam, kit.explosion, null, WeaponTypes.Thermo2);
        mother.canFly = false;
        mother.shieldAlwaysOn = true;
        return mother;
    }

    /// <summary>An enemy: EnemyScript, shield, turret weapon points, collider on the enemy layer.</summary>
    static EnemyScript Enemy(GameObject go, float hull, float shield, int worth, GameObject beam, GameObject explosion, GameObject debris, params WeaponTypes[] weapons)
    {
        EnemyScript enemy = go.AddComponent<EnemyScript>();
        // Current and maximum points start equal, so every enemy enters with full hull and shield.
        enemy.hullPoints = enemy.hullMaxPoints = hull;
        enemy.shieldPoints = enemy.shieldMaxPoints = shield;
        enemy.moneyWorth = worth;
        enemy.shield = Obj("shield", go);
        enemy.shield.AddComponent<MeshRenderer>();
        enemy.explosion = explosion;
        enemy.debris = debris;
        // All enemy weapon points are turrets using the given beam, and every enemy gets exactly
        // one flame.
        enemy.weaponPoints = Points(go, "E", beam, true, weapons);
        enemy.Triebwerk = new[] { Flames(go, "Triebwerk") };
        enemy.hitPointTemplate = HitPointBar(go.name + "HitPoints");
        Collider(go, 5, EnemyLayer);
        return enemy;
    }

    /// <summary>An enemy template for the waves; maxV sets how fast it flies from field to field.</summary>
    static GameObject EnemyKind(Kit kit, string name, float hull, float shield, int worth, float maxV, params WeaponTypes[] weapons)
    {
        GameObject go = Obj(name);
        // maxV is set on the EnemyScript that Enemy returns. Wave templates get kit.debris, while
        // the mother ship gets none.
        Enemy(go, hull, shield, worth, kit.beam, kit.explosion, kit.debris, weapons).maxV = maxV;
        return go;
    }

    static void Hud(UILayout ui, GameObject camera)
    {
        // Everything given hud as parent is switched as ui.disableWhileInMenu. The zoom, speed,
        // menu, next, back, highlight and doc controls further down are created without passing
        // hud.
        GameObject hud = Obj("hud");
        ui.disableWhileInMenu = hud;
        ui.docPanel = HudTexture("docPanel", 1024, 128, hud);
        ui.comScreen = HudTexture("comScreen", 200, 260, hud);
        ui.comScreenPerson = HudTexture("comScreenPerson", 150, 200, hud);
        ui.comScreenFlicker = HudTexture("comScreenFlicker", 150, 200, hud);
        ui.uitopback = HudTexture("uitopback", 600, 60, hud);
        ui.uitopdifficult = HudTexture("uitopdifficult", 48, 48, hud);
        ui.uitopmoneysymbol = HudTexture("uitopmoneysymbol", 32, 32, hud);
        ui.uitopenemy = HudTexture("uitopenemy", 32, 32, hud);
        ui.uiunitsymbol = HudTexture("uiunitsymbol", 32, 32, hud);
        ui.uitoppointssymbol = HudTexture("uitoppointssymbol", 32, 32, hud);
        ui.docMoney = HudText("docMoney", hud);
        ui.docUnitcount = HudText("docUnitcount", hud);
        ui.uitopenemycount = HudText("uitopenemycount", hud);
        ui.uitoppoints = HudText("uitoppoints", hud);
        ui.uitoptime = HudText("uitoptime", hud);
        // Legacy GUIText places itself in viewport coordinates, so (0.9, 0.05) puts the frame
        // counter near the bottom right of the screen.
        GameObject fps = Obj("fps", new Vector3(0.9f, 0.05f, 0));
        fps.AddComponent<GUIText>();
        fps.AddComponent<FPS>();
        ui.zoomInButton = HudTexture("zoomInButton", 96, 96);
        ui.zoomOutButton = HudTexture("zoomOutButton", 96, 96);
        ui.speedButton = HudTexture("speedButton", 96, 96);
        ui.waveTimer = HudTexture("waveTimer", 100, 10);
        ui.menuButton = HudTexture("menuButton", 96, 96);
        ui.nextButton = HudTexture("nextButton", 96, 96);
        ui.backButton = HudTexture("backButton", 96, 96);
        ui.highlight = HudTexture("highlight", 128, 128);
        ui.highlight.gameObject.active = false;
        // The ten doc buttons and ten doc texts pair by index, so docButton3 goes with docText3.
        ui.docButton = new GUITexture[10];
        ui.docText = new GUIText[10];
        for (int i = 0; i < 10; i++)
        {
            ui.docButton[i] = HudTexture("docButton" + i, 128, 128);
            ui.docText[i] = HudText("docText" + i);
        }
    }

    /// <summary>Overlay camera far below the battlefield whose collider takes any tap while the tutorial shows.</summary>
    static GameObject Tutorial(out GameObject text)
    {
        // Placed 1000 units below the map, well away from MapOrigin and from the effects root at
        // -500.
        GameObject overlay = Obj("tutorialCamera", new Vector3(0, -1000, 0));
        Camera camera = overlay.AddComponent<Camera>();
        camera.orthographic = true;
        // Orthographic size 10 gives a view 20 units tall. The 100 by 100 box, 10 units in front
        // of the camera, covers that whole view.
        camera.orthographicSize = 10;
        GameObject main = Obj("tutorialMain", new Vector3(0, 0, 10), overlay);
        BoxCollider screen = main.AddComponent<BoxCollider>();
        screen.size = new Vector3(100, 100, 1);
        text = Text3D("tutorialText", new Vector3(0, 0, -1), main).gameObject;
        // Deactivating main recursively also hides the text, which is its child. The caller gets
        // main as the return value and the text through the out parameter.
        main.SetActiveRecursively(false);
        return main;
    }

    static GameObject[] CellMarkers(string tag, params int[] cells)
    {
        // cells holds x,y pairs, so the marker count is cells.Length / 2 and a trailing odd value
        // is ignored. Example: (14,50, 14,52, 14,54) gives enemyBase0, enemyBase1 and enemyBase2
        // on those three cells. The tag also prefixes each name.
        var markers = new GameObject[cells.Length / 2];
        for (int i = 0; i < markers.Length; i++) markers[i] = Obj(tag + i, Cell(cells[2 * i], cells[2 * i + 1]), null, tag);
        return markers;
    }

    /// <summary>What every chapter's battle shares: the script, its camera and the effect prefabs.</summary>
    sealed class Kit
    {
        /// <summary>
        /// k and cam are the battle's script and camera. explosion is shared by the debris, the
        /// units, the enemies and the base, and tractor is the beam built with slowDown set.
        /// </summary>
        public kampf1Script k;
        public GameObject cam, explosion, debris, beam, tractor;
    }

    static void Battle(int level)
    {
        // The camera sits 100 above the map origin, turned 90 degrees about x to look straight
        // down. Orthographic size 50 shows 100 units of map from top to bottom.
        Camera camera = MainCamera(MapOrigin + new Vector3(0, 100, 0));
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.orthographic = true;
        camera.orthographicSize = 50;
        GameObject cam = camera.gameObject;
        // UILayout is added before Hud runs because Hud fills its fields.
        UILayout ui = cam.AddComponent<UILayout>();
        cam.AddComponent<CameraMoveScript>();
        MenuParts(cam, level);
        kampf1Script k = cam.AddComponent<kampf1Script>();
        Hud(ui, cam);

        GameObject field = Obj("testField", MapOrigin);
        // The field is two columns wide (2 * 5.4125 = 10.825) and Pitch * 2 = 12.5 deep. Its box
        // is shrunk to 0.5 by 0.5 in local units, which is about 5.41 by 6.25 world units.
        field.transform.localScale = new Vector3(Pitch * 0.866f * 2, 1, Pitch * 2);
        field.AddComponent<MeshRenderer>();
        Collider(field, 1, 0).size = new Vector3(0.5f, 0.1f, 0.5f);
        hexScript hex = field.AddComponent<hexScript>();
        hex.textureTime = new float[] { 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f };
        k.testField = field;

        k.messageInterface = MessagePanel("messageInterface", cam, new Vector3(-40, -10, 20), 6);
        k.introText = Text3D("introText", new Vector3(0, -10, 0), cam).gameObject;
        k.introText2 = Text3D("introText2", new Vector3(0, -10, 5), cam).gameObject;
        k.introBack = Obj("introBack", new Vector3(0, -20, 0), cam);
        k.tutorialMain = Tutorial(out k.tutorialText);
        // waveDisplay and specialMessage are parented to ui.disableWhileInMenu, which Hud sets, so
        // these lines must stay after the Hud call.
        k.waveDisplay = HudText("waveDisplay", ui.disableWhileInMenu);
        k.menuSoundPlayer = Obj("menuSoundPlayer").AddComponent<AudioSource>();
        k.menuSoundPlayer.playOnAwake = false;
        k.updateEffet = Prefab(Obj("updateEffect"));
        k.updateEffet.transform.localScale = new Vector3(6, 6, 6);
        k.updateEffet.AddComponent<AnimateDestinationCursor>().speed = 6;
        k.testlog = Prefab(Obj("testlog"));
        Text3D("testlogText", Vector3.zero, k.testlog);
        k.specialMessage = HudText("specialMessage", ui.disableWhileInMenu);
        k.frameratesave = Obj("frameratesave");
        // Default values for the arrays kampf1Script reads: three enemy voice slots per language,
        // none for Thora, and empty object arrays that a chapter may replace.
        k.enemyMessages = new AudioClip[3];
        k.enemyMessagesEn = new AudioClip[3];
        k.thoraMessages = new AudioClip[0];
        k.thoraMessagesEn = new AudioClip[0];
        // All six enemy base arrays share one empty array. A chapter gives them new arrays, as
        // Level1 does for enemyBase1.
        k.enemyBase1 = k.enemyBase2 = k.enemyBase3 = k.enemyBase4 = k.enemyBase5 = k.enemyBase6 = new GameObject[0];
        k.enemyWaypoints = new GameObject[0];
        k.homeBase = new GameObject[0];
        k.bauselektorObj = new GameObject[0];
        k.researchObjects = new GameObject[0];
        k.aetronFires = new GameObject[0];

        // The explosion is built first because Wreck takes it as an argument.
        var kit = new Kit { k = k, cam = cam, explosion = Explosion("explosion") };
        kit.debris = Wreck("debris", kit.explosion);
        kit.beam = Beam("waffenStrahl", false);
        kit.tractor = Beam("traktorStrahl", true);
        // The effects root sits 500 below the map. It has one child per beam effect, and each
        // child holds a trail.
        GameObject effects = Obj("specialEffects", new Vector3(0, -500, 0), null, "specialeffectroot");
        foreach (string effect in new[] { "desintegratoreffect", "thermostrahleffect", "impulsstrahleffect" })
            Obj("trail", Obj(effect, effects)).AddComponent<TrailRenderer>();
        // Sits on cell (14,52), which is world (10.825, 1.5, -30), turning about y; Level1 makes
        // this object the mother ship.
        k.enemyMain1 = Obj("enemyMain1", Cell(14, 52, 1.5f));
        k.enemyMain1.AddComponent<AudioSource>();
        k.enemyMain1.AddComponent<RotateGeneric>().speed = new Vector3(0, 5, 0);
        // Chapter 3 gets no home base, so k.@base is not set there. In every other chapter the
        // base sits 1.5 above cell (12,20), directly over the field at MapOrigin.
        if (level != 3) k.@base = HomeBase(kit, Cell(12, 20, 1.5f));
        // Any level other than 1 to 8, including 0 or 10, runs Level9.
        switch (level)
        {
            case 1: Level1(kit); break;
            case 2: Level2(kit); break;
            case 3: Level3(kit); break;
            case 4: Level4(kit); break;
            case 5: Level5(kit); break;
            case 6: Level6(kit); break;
            case 7: Level7(kit); break;
            case 8: Level8(kit); break;
            default: Level9(kit); break;
        }
        // The level method has finished by this point, so the arrays it filled go through Prefab.
        // bauselektorObj is still the empty array set above unless the level method replaced it.
        foreach (GameObject unit in k.buildObjects) Prefab(unit);
        foreach (GameObject unit in k.bauselektorObj) Prefab(unit);
        foreach (GameObject enemy in k.enemyShipTemplate) Prefab(enemy);
    }

    /// <summary>The player's base: a unit that cannot move, build plates around it.</summary>
    static GameObject HomeBase(Kit kit, Vector3 position)
    {
        // The base is a ShipScript with hull 3000, one shield level of 0 points, no weapon points
        // or upgrades and shield and weapon max levels of 1. It is tagged Friend and, unlike
        // units, gets no debris.
        GameObject home = Obj("base", position, null, "Friend");
        home.AddComponent<AudioSource>();
        ShipScript script = home.AddComponent<ShipScript>();
        script.hullMaxPoints = 3000;
        script.shieldMaxPoints = new float[] { 0 };
        script.shieldRecoveryRate = new float[] { 0 };
        script.engineUprades = script.weaponUpgrades = new GameObject[0];
        script.weaponPointsLevel1 = script.weaponPointsLevel2 = script.weaponPointsLevel3 = new GameObject[0];
        script.sellable = false;
        script.shieldMaxLevel = script.weaponMaxLevel = 1;
        script.isBuildBase = true;
        script.explosion = kit.explosion;
        script.hitPointTemplate = HitPointBar("baseHitPoints");
        Collider(home, 5, FriendlyUnits);
        return home;
    }

    static GameObject[] Research(Kit kit, int count)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Each research object is a child of the camera, 20 in front of it, with RotateGeneric
            // speed (0, 30, 0).
            objects[i] = Obj("researchObject" + i, new Vector3(0, 0, 20), kit.cam);
            RotateGeneric turn = objects[i].AddComponent<RotateGeneric>();
            turn.speed = new Vector3(0, 30, 0);
            turn.honorPause = false;
        }
        return objects;
    }

    static void Level1(Kit kit)
    {
        kampf1Script k = kit.k;
        // Fourteen waves whose strings grow from two to seven characters, with the share of 2s
        // rising from none in the first wave to all in the last.
        k.waveDefinition = new[] { "11", "111", "112", "1112", "1122", "11122", "11222", "12222", "112222", "122222", "222222", "1122222", "1222222", "2222222" };
        k.buildObjects = new[] { Gladiator(kit).gameObject, Korvette(kit).gameObject, Tarah(kit).gameObject };
        // Jaeger: hull 150, no shield, worth 150, maxV 4, Thermo1. Kreuzer: hull 400, shield 100,
        // worth 300, maxV 3, Thermo2.
        k.enemyShipTemplate = new[] { EnemyKind(kit, "Topsider-Jaeger", 150, 0, 150, 4, WeaponTypes.Thermo1), EnemyKind(kit, "Topsider-Kreuzer", 400, 100, 300, 3, WeaponTypes.Thermo2) };
        MotherShip(kit, k.enemyMain1, "Topsider-Mutterschiff");
        // Three enemy base markers in column 14, rows 50, 52 and 54; the middle one is on the
        // mother ship's cell.
        k.enemyBase1 = CellMarkers("enemyBase", 14, 50, 14, 52, 14, 54);
        k.aetronFires = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three fires over the base cell, 3 up and spread on x at -1, 0 and +1.
            k.aetronFires[i] = Obj("aetronFire" + i, Cell(12, 20, 3) + new Vector3(i - 1, 0, 0));
            k.aetronFires[i].AddComponent<SM_animRandomizer>();
            k.aetronFires[i].AddComponent<Animation>();
            k.aetronFires[i].AddComponent<CameraFacing>();
        }
        k.aetronDeletedFire = Explosion("aetronDeletedFire");
        k.researchObjects = Research(kit, 3);
        // A single marker named Unit10 on cell (14,22), which is world (10.825, 0, -123.75).
        CellMarkers("Unit1", 14, 22);
        Asteroids(4, 40);
    }

    /// <summary>A ring of asteroids on the six cells around a free cell, which no unit can reach.</summary>
    static void Asteroids(int x, int y)
    {
        // Offsets to the six neighbours of a cell: two rows up or down in the same column, or one
        // row up or down in the next column. Asteroids(4, 40) centres on Cell(4, 40) = (-43.3, 0,
        // -67.5).
        int[] dx = { 0, 1, 1, 0, -1, -1 }, dy = { 2, 1, -1, -2, -1, 1 };
        for (int i = 0; i < 6; i++)
        {
            // Each rock is raised 1 and shifted (1, 0, 1) from its cell centre; its obstacle child
            // is created with the ObstacleField argument.
            GameObject rock = Obj("asteroid" + i, Cell(x + dx[i], y + dy[i], 1) + new Vector3(1, 0, 1));
            rock.AddComponent<Ast_rotateThis>();
            rock.AddComponent<MeshRenderer>();
            rock.AddComponent<Ast_GetRandomTexture>();
            Obj("obstacle", rock, "ObstacleField");
        }
    }
}
