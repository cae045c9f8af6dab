/*
 * Sets up each battle chapter by filling fields of the kampf1Script reached through the kit. Those
 * fields take ship designs to build, enemy templates, wave strings, enemy mother ships, base
 * fields and named marker objects. Each LevelN method fills a different set of these fields. The
 * helpers between the levels build recurring pieces (storage halls, invisible or linear-drive
 * enemies, travelling mother ships) and return them for the level to wire in. Positions come from
 * Cell grid coordinates; a child is placed at its own cell minus its parent's cell, so it lands
 * exactly on its own cell.
 */
using UnityEngine;

/// <summary>What each chapter's battle adds: its map objects, units, enemies and waves.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Moves an object that already exists onto a board cell and returns it, so a level can
    /// relocate a scene object such as k.enemyMain1 where it passes it on; a null object fails at
    /// go.transform.
    /// </summary>
    static GameObject At(GameObject go, int x, int y, float height = 1.5f)
    {
        go.transform.position = Cell(x, y, height);
        return go;
    }

    /// <summary>
    /// Creates a further main ship tagged Enemy at the given cell, 1.5 up like At's default, and
    /// gives it the MotherShip setup under the same name.
    /// </summary>
    static GameObject SecondMain(Kit kit, string name, int x, int y)
    {
        GameObject main = Obj(name, Cell(x, y, 1.5f), null, "Enemy");
        MotherShip(kit, main, name);
        return main;
    }

    /// <summary>
    /// A HUD text counter that gets its own material, made from a null shader.
    /// </summary>
    static GUIText Counter(string name)
    {
        GUIText counter = HudText(name);
        counter.material = new Material((Shader)null);
        return counter;
    }

    /// <summary>Refugees: no building, a damaged start, ships that leave for earth from the base fields.</summary>
    static void Level2(Kit kit)
    {
        kampf1Script k = kit.k;
        // The waves below use only the character 1, one more per wave, from two characters to six;
        // the template list has a single kind.
        k.buildObjects = new[] { Gladiator(kit).gameObject, Korvette(kit).gameObject, Tarah(kit).gameObject };
        k.enemyShipTemplate = new[] { EnemyKind(kit, "Fantan-Schiff", 250, 0, 200, 3) };
        k.waveDefinition = new[] { "11", "111", "1111", "11111", "111111" };
        // k.enemyMain1 already exists on the script; At moves it to cell (8, 52) before its
        // mother-ship setup, and the second main stands twelve columns east at (20, 52).
        MotherShip(kit, At(k.enemyMain1, 8, 52), "Fantan-Mutterschiff");
        k.enemyMain2 = SecondMain(kit, "Fantan-Tender", 20, 52);
        // Each base is its main's column at rows 50, 52 and 54: the main's own row and the rows
        // two either side of it.
        k.enemyBase1 = CellMarkers("enemyBaseA", 8, 50, 8, 52, 8, 54);
        k.enemyBase2 = CellMarkers("enemyBaseB", 20, 50, 20, 52, 20, 54);
        k.homeBase = CellMarkers("homeBase", 12, 24, 11, 23, 13, 23, 12, 26);
        k.spawnWaypoint = Obj("spawnWaypoint", Cell(14, 40));
        // The earth sits 20 below the board, under cell (12, 2).
        k.earth = Obj("earth", Cell(12, 2, -20));
        k.earth.AddComponent<Planet_Rotation>();
        // Start fields for the player's units; the returned markers are not kept, the objects
        // exist only under these names.
        CellMarkers("Unit1", 10, 20);
        CellMarkers("Unit2", 14, 20);
        CellMarkers("Unit3", 12, 18);
    }

    /// <summary>A storage hall: roof, sinking door, robots inside and a trigger field in front.</summary>
    static LagerhalleScript Hall(string name, int x, int y, int bots, bool moreUnits, string tag = null)
    {
        // The hall stands on the given cell, and all its parts are made its children.
        GameObject hall = Obj(name, Cell(x, y), null, tag);
        LagerhalleScript script = hall.AddComponent<LagerhalleScript>();
        script.increaseMaxCount = moreUnits;
        // Roof and door are tagged Building; the door starts 2 up and 3 back from the hall centre.
        script.dach = Obj("dach", new Vector3(0, 4, 0), hall, "Building");
        script.door = Obj("door", new Vector3(0, 2, -3), hall, "Building");
        script.bots = new GameObject[bots];
        // Each bot's local position is its own cell minus the hall's, so under the unrotated
        // parent it lands exactly on cell (x + 1, y + 2i - 1): for hallNorth at (8, 20) with three
        // bots, (9, 19), (9, 21) and (9, 23). With bots = 0 the array is empty and the loop does
        // nothing.
        for (int i = 0; i < bots; i++) script.bots[i] = Obj("bot" + i, Cell(x + 1, y + 2 * i - 1) - Cell(x, y), hall);
        // By the same subtraction the trigger field lands on cell (x, y - 4), and it gets a
        // renderer.
        GameObject trigger = Obj("trigger", Cell(x, y - 4) - Cell(x, y), hall, "TriggerField");
        trigger.AddComponent<MeshRenderer>();
        return script;
    }

    /// <summary>The fortress: fog over a 50 x 100 map, halls to take, a final goal; at most two units.</summary>
    static void Level3(Kit kit)
    {
        kampf1Script k = kit.k;
        // The camera starts 100 up over cell (8, 12).
        kit.cam.transform.position = Cell(8, 12, 100);
        k.buildObjects = new[] { Gladiator(kit).gameObject, Korvette(kit).gameObject };
        k.researchObjects = Research(kit, 2);
        // The tower is made a ground unit on the next line; the wave strings use only 1 and 3, and
        // towers also stand as EnemyUnit2 objects by the factory.
        GameObject tower = EnemyKind(kit, "Waffenturm", 400, 200, 300, 0, WeaponTypes.DesintegratorLand1);
        tower.GetComponent<EnemyScript>().canFly = false;
        k.enemyShipTemplate = new[] { EnemyKind(kit, "Roboter", 150, 0, 150, 3, WeaponTypes.Impuls1), tower, EnemyKind(kit, "Kampfroboter", 300, 100, 250, 2, WeaponTypes.Thermo1) };
        k.waveDefinition = new[] { "1", "11", "13", "113", "133" };
        k.homeBase = CellMarkers("homeBase", 6, 6, 6, 8, 7, 7);
        k.enemyBase2 = CellMarkers("spawnPoint", 30, 60, 30, 64);
        // The fog object is tagged sichtschutz and taken out of the scene as a prefab for the
        // battle script to instantiate.
        k.sichtschutz = Prefab(Obj("fog", null, "sichtschutz"));
        k.wineffect = Obj("wineffect");
        k.wineffect.AddComponent<SM_TransRimShaderFader>();
        k.wineffect.AddComponent<MeshRenderer>();
        // The win effect starts switched off, with its fader and renderer already attached.
        k.wineffect.SetActiveRecursively(false);
        CellMarkers("Unit1", 8, 6);
        CellMarkers("Unit2", 6, 10);
        // hallNorth and the factory set increaseMaxCount; hallEast sets researchCompleteTrigger.
        Hall("hallNorth", 8, 20, 3, true);
        Hall("hallEast", 16, 16, 3, false).researchCompleteTrigger = true;
        LagerhalleScript factory = Hall("factory", 22, 30, 2, true);
        // Two tower objects on cells (21, 33) and (23, 33), children of the factory at (22, 30)
        // through the same cell subtraction.
        for (int i = 0; i < 2; i++) Obj("tower" + i, Cell(21 + 2 * i, 33) - Cell(22, 30), factory.gameObject, "EnemyUnit2");
        // The final goal is a hall without bots, tagged FinalGoal.
        Hall("finalGoal", 30, 80, 0, false, "FinalGoal");
        // A building tagged notseen whose renderer is switched off.
        GameObject hidden = Obj("hiddenBuilding", Cell(10, 26), null, "notseen");
        hidden.AddComponent<MeshRenderer>().enabled = false;
        CellMarkers("EnemyUnit1", 12, 30, 14, 34);
    }

    /// <summary>The machines: a forced choice of three designs, spawn fields, the big gun against aggressors.</summary>
    static void Level4(Kit kit)
    {
        kampf1Script k = kit.k;
        // The Posbi mother ship stands 6 up over cell (12, 50); the weapon point, markers, tractor
        // beam and vanish effect below all refer to it.
        GameObject mother = Obj("Posbi-Mutterschiff", Cell(12, 50, 6));
        k.posbiWeaponPoint = WeaponPoint(mother, "posbiWeapon", WeaponTypes.TransformPosbi, kit.beam, true);
        // The weapon point returned by WeaponPoint carries the transform cannon script and a
        // renderer, with textureTime 0.5.
        PosbiTransformkanoneScript gun = k.posbiWeaponPoint.AddComponent<PosbiTransformkanoneScript>();
        k.posbiWeaponPoint.AddComponent<MeshRenderer>();
        gun.textureTime = 0.5f;
        // Two counters, each with its own material from Counter.
        k.posbiCounter = new[] { Counter("posbiCounter0"), Counter("posbiCounter1") };
        ShipScript[] options = { Gladiator(kit), Korvette(kit), Tarah(kit), Waffenplattform(kit) };
        k.bauselektorObj = new GameObject[options.Length];
        // Every design gets a child posbiMarker whose line renderer has the mother ship as source,
        // keeps it as posbiMarker, and becomes the selector option with the same index.
        for (int i = 0; i < options.Length; i++)
        {
            GameObject marker = Obj("posbiMarker", options[i].gameObject);
            marker.AddComponent<LineRenderer>();
            marker.AddComponent<PosbiMarkerScript>().source = mother;
            options[i].posbiMarker = marker;
            k.bauselektorObj[i] = options[i].gameObject;
        }
        // The first option is preselected; the build list starts with options 0 to 2, so
        // Waffenplattform, index 3, is in the selector but not in the starting build list.
        k.bauselektorPreselected = 0;
        k.buildObjects = new[] { k.bauselektorObj[0], k.bauselektorObj[1], k.bauselektorObj[2] };
        GameObject fragment = EnemyKind(kit, "Posbi-Fragment", 400, 200, 300, 3, WeaponTypes.Intervall1);
        fragment.AddComponent<PosbiTrudel>();
        k.enemyShipTemplate = new[] { fragment, EnemyKind(kit, "Posbi-Wuerfel", 800, 400, 500, 2, WeaponTypes.Intervall2) };
        // Both machine templates are set to wait for an attack.
        foreach (GameObject machine in k.enemyShipTemplate) machine.GetComponent<EnemyScript>().waitForAttack = true;
        k.waveDefinition = new[] { "1", "11", "12", "112" };
        k.homeBase = CellMarkers("homeBase", 12, 24, 11, 23, 13, 23);
        k.enemyBase1 = CellMarkers("enemyBase", 10, 52, 12, 54, 14, 52);
        // Spawning is switched to time based, with a spawnTime of 300.
        k.spawnTimedbased = true;
        k.spawnTime = 300;
        CellMarkers("EnemySpawnField", 6, 40, 18, 40, 12, 46);
        CellMarkers("EnemyUnit1", 8, 36);
        // The tractor beam starts at cell (12, 50) at default height and runs from the mother ship
        // to k.@base as that field stands at this point of the build.
        GameObject pull = Obj("posbiTraktorstrahl", Cell(12, 50));
        pull.AddComponent<LineRenderer>();
        PosbiTraktorstrahlScript beam = pull.AddComponent<PosbiTraktorstrahlScript>();
        beam.attackSource = mother;
        beam.attackTarget = k.@base;
        beam.posbiMain = mother;
        // The vanish effect sits at the mother ship's position and starts inactive.
        beam.posbiVanish = Obj("posbiVanish", Cell(12, 50, 6));
        beam.posbiVanish.SetActiveRecursively(false);
        CellMarkers("Unit1", 14, 22);
    }

    /// <summary>
    /// An enemy kind that starts invisible; stayHidden sets stayInvisibleOnAttack, and the added
    /// MeshRenderer is stored as rendererVisible.
    /// </summary>
    static GameObject Invisible(Kit kit, string name, bool stayHidden)
    {
        GameObject go = EnemyKind(kit, name, 300, 200, 300, 3, WeaponTypes.ImpulsE1);
        EnemyScript enemy = go.GetComponent<EnemyScript>();
        enemy.isInvisible = true;
        enemy.stayInvisibleOnAttack = stayHidden;
        enemy.rendererVisible = go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>The invisible ones: hidden enemies, a detector to build, a third design after research.</summary>
    static void Level5(Kit kit)
    {
        kampf1Script k = kit.k;
        k.buildObjects = new[] { Gladiator(kit).gameObject, Korvette(kit).gameObject, Waffenplattform(kit).gameObject };
        k.researchObjects = Research(kit, 2);
        k.enemyShipTemplate = new[] { Invisible(kit, "Laurin-Jaeger", false), Invisible(kit, "Laurin-Schatten", true) };
        // Ten waves from one ship to five, mixing the two Laurin kinds; the strings use only 1 and
        // 2, as many characters as there are templates.
        k.waveDefinition = new[] { "1", "11", "12", "112", "122", "1122", "1222", "2222", "11222", "12222" };
        MotherShip(kit, k.enemyMain1, "Laurin-Mutterschiff");
        k.enemyBase1 = CellMarkers("enemyBase", 14, 50, 14, 52, 14, 54);
        // Time-based spawning with spawnTime 300, as in Level4.
        k.spawnTimedbased = true;
        k.spawnTime = 300;
        CellMarkers("Unit1", 14, 22);
    }

    /// <summary>
    /// Each Blues kind gets its own molkex child and a molkexSpawnCounter of 2; the debris object
    /// passed in is shared by the kinds of the same level.
    /// </summary>
    static GameObject Blues(Kit kit, string name, GameObject molkexDebris)
    {
        GameObject go = EnemyKind(kit, name, 900, 0, 400, 3, WeaponTypes.Thermo2);
        EnemyScript enemy = go.GetComponent<EnemyScript>();
        enemy.molkex = Obj("molkex", go);
        enemy.molkexSpawnCounter = 2;
        enemy.debris = molkexDebris;
        return go;
    }

    /// <summary>The armoured swarm: armour that falls off as debris, research after six pieces.</summary>
    static void Level6(Kit kit)
    {
        kampf1Script k = kit.k;
        k.buildObjects = new[] { Gladiator(kit).gameObject, Tarah(kit).gameObject, GoodHope(kit).gameObject };
        k.researchObjects = Research(kit, 2);
        // One molkex debris object worth 100 serves both Blues kinds, while bluesDebris and the
        // molkex-gone explosion go to the battle script.
        GameObject molkex = Wreck("molkexDebris", kit.explosion);
        molkex.GetComponent<DebrisScript>().moneyWorth = 100;
        k.bluesDebris = Wreck("bluesDebris", kit.explosion);
        k.bluesMolkexGone = Explosion("bluesMolkexGone");
        k.bluesMolkexGone.AddComponent<molkexHyperfly>();
        k.enemyShipTemplate = new[] { Blues(kit, "Blues-Level1", molkex), Blues(kit, "Blues-Level2", molkex) };
        k.waveDefinition = new[] { "1", "11", "12", "112", "122", "1122", "1222", "2222" };
        MotherShip(kit, k.enemyMain1, "Blues-Mutterschiff");
        k.enemyBase1 = CellMarkers("enemyBase", 14, 50, 14, 52, 14, 54);
        CellMarkers("Unit1", 14, 22);
        CellMarkers("Unit2", 10, 22);
    }

    /// <summary>Gives an enemy a linear drive: it jumps several fields at once, showing its drive effect.</summary>
    static GameObject LinearDrive(GameObject go)
    {
        // Needs an EnemyScript on go; returns the same object so it can wrap EnemyKind inline, as
        // DruufShip and DruufCruiser do.
        EnemyScript enemy = go.GetComponent<EnemyScript>();
        enemy.hasLineardrive = true;
        // The drive effect is a child with a sound source and starts inactive.
        enemy.linearDriveEffect = Obj("linearDriveEffect", go);
        enemy.linearDriveEffect.AddComponent<AudioSource>();
        enemy.linearDriveEffect.active = false;
        return go;
    }

    /// <summary>
    /// Level7 uses both Druuf kinds, Level8 only the cruiser, Level9 only the ship.
    /// </summary>
    static GameObject DruufShip(Kit kit) { return LinearDrive(EnemyKind(kit, "Druuf-Schiff", 300, 100, 250, 3, WeaponTypes.Impuls2)); }

    static GameObject DruufCruiser(Kit kit) { return LinearDrive(EnemyKind(kit, "Druuf-Kreuzer", 700, 300, 450, 2, WeaponTypes.Thermo2)); }

    /// <summary>The strangers: enemies that, at their goal, pick a random unit of the player's.</summary>
    static void Level7(Kit kit)
    {
        kampf1Script k = kit.k;
        k.buildObjects = new[] { Gladiator(kit).gameObject, Korvette(kit).gameObject, LightningJet(kit).gameObject };
        k.enemyShipTemplate = new[] { DruufShip(kit), DruufCruiser(kit) };
        k.waveDefinition = new[] { "11", "111", "112", "1122", "11222", "12222" };
        MotherShip(kit, k.enemyMain1, "Druuf-Portal");
        k.enemyBase1 = CellMarkers("enemyBase", 14, 50, 14, 52, 14, 54);
        CellMarkers("Unit1", 14, 22);
    }

    /// <summary>
    /// Six designs go to the selector, and the first three (Gladiator, Korvette, Tarah) start as
    /// the build list; Level8 and Level9 share this.
    /// </summary>
    static void Choices(Kit kit)
    {
        kampf1Script k = kit.k;
        k.bauselektorObj = new[] { Gladiator(kit).gameObject, Korvette(kit).gameObject, Tarah(kit).gameObject, Waffenplattform(kit).gameObject, SpaceJet(kit).gameObject, LightningJet(kit).gameObject };
        k.buildObjects = new[] { k.bauselektorObj[0], k.bauselektorObj[1], k.bauselektorObj[2] };
    }

    /// <summary>The alliance: three designs chosen from six; units placed in advance on easy only.</summary>
    static void Level8(Kit kit)
    {
        kampf1Script k = kit.k;
        Choices(kit);
        k.enemyShipTemplate = new[] { EnemyKind(kit, "Topsider-Jaeger", 200, 100, 200, 4, WeaponTypes.Thermo1), DruufCruiser(kit) };
        k.waveDefinition = new[] { "11", "112", "1122", "11222", "12222" };
        MotherShip(kit, k.enemyMain1, "Druuf-Portal");
        k.enemyBase1 = CellMarkers("enemyBase", 14, 50, 14, 52, 14, 54);
        CellMarkers("Unit1", 14, 22);
        CellMarkers("Unit2", 10, 22);
    }

    /// <summary>
    /// A mother ship that travels: from waypoint to waypoint, or with a linear drive from jump to
    /// jump. It faces south, and its three fields (head, itself, tail) move and turn with it.
    /// </summary>
    static GameObject[] Travelling(GameObject main, bool linearDrive)
    {
        // Needs an EnemyScript on main. The ship is set to fly and to follow waypoints, and with
        // linearDrive it also gets the drive effect.
        EnemyScript mother = main.GetComponent<EnemyScript>();
        mother.canFly = mother.isWayPointDriven = true;
        if (linearDrive) LinearDrive(main);
        // A 180 degree turn about Y makes local +Z point along world -Z.
        main.transform.rotation = Quaternion.Euler(0, 180, 0);
        var fields = new GameObject[3];
        // Field i sits 1.5 below the ship at local Z = Pitch * (1 - i), so +Pitch, 0 and -Pitch
        // for i = 0, 1, 2. As children the fields follow the ship's moves and turns, and after the
        // turn field 0 is the one furthest along world -Z.
        for (int i = 0; i < 3; i++) fields[i] = Obj(main.name + "Field" + i, new Vector3(0, -1.5f, Pitch * (1 - i)), main);
        return fields;
    }

    /// <summary>The last stand: six enemy bases, each sending its own kind of ship; two of them travel.</summary>
    static void Level9(Kit kit)
    {
        kampf1Script k = kit.k;
        Choices(kit);
        // The molkex debris is for the Blues-Level9 kind; bluesDebris and bluesMolkexGone go to
        // the script.
        GameObject molkex = Wreck("molkexDebris", kit.explosion);
        k.bluesDebris = Wreck("bluesDebris", kit.explosion);
        k.bluesMolkexGone = Explosion("bluesMolkexGone");
        GameObject haluter = EnemyKind(kit, "Haluter-Level1", 1500, 500, 800, 3, WeaponTypes.Intervall2);
        GameObject laurin = Invisible(kit, "Laurin-Jaeger", false);
        GameObject druuf = DruufShip(kit);
        GameObject topsider = EnemyKind(kit, "Topsider-Jaeger", 200, 100, 200, 4, WeaponTypes.Thermo1);
        // Twelve entries with repeats: the same topsider, laurin and druuf objects fill three
        // places each, so those entries are one object. The wave strings use the characters 1 to 9
        // and A to C, as many as the twelve entries.
        k.enemyShipTemplate = new[] { topsider, topsider, topsider, EnemyKind(kit, "Fantan-Schiff", 250, 0, 200, 3), laurin, laurin, laurin, haluter, Blues(kit, "Blues-Level9", molkex), druuf, druuf, druuf };
        k.waveDefinition = new[] { "14", "158", "19A", "1459", "58AB", "149C" };
        // names and columns pair by index: main i stands on column columns[i], row 52.
        string[] names = { "Topsider-Mutterschiff", "Fantan-Mutterschiff", "Haluter-Mutterschiff", "Blues-Mutterschiff", "Druuf-Portal", "Laurin-Mutterschiff" };
        int[] columns = { 3, 7, 11, 15, 19, 23 };
        GameObject[][] bases = new GameObject[6][];
        GameObject[] mains = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Main 0 is the existing k.enemyMain1 moved to (3, 52); the other five are new
            // Enemy-tagged objects 1.5 up on their columns.
            mains[i] = i == 0 ? At(k.enemyMain1, columns[i], 52) : Obj(names[i], Cell(columns[i], 52, 1.5f), null, "Enemy");
            MotherShip(kit, mains[i], names[i]);
            // Mains 2 and 3 (Haluter and Blues) travel, and their three moving fields serve as
            // their base; main 3 also gets the linear drive. The others get fixed fields on rows
            // 50, 52 and 54 of their column, e.g. enemyBase0_ on column 3.
            bases[i] = i == 2 || i == 3 ? Travelling(mains[i], i == 3) : CellMarkers("enemyBase" + i + "_", columns[i], 50, columns[i], 52, columns[i], 54);
        }
        // The shared waypoints; mains 2 and 3 are the ones set to follow waypoints.
        k.enemyWaypoints = CellMarkers("enemyWaypoint", 11, 40, 19, 36, 11, 30);
        // Main 0 stays in enemyMain1, and mains 1 to 5 and bases 0 to 5 fill the numbered fields
        // one above their index.
        k.enemyMain2 = mains[1];
        k.enemyMain3 = mains[2];
        k.enemyMain4 = mains[3];
        k.enemyMain5 = mains[4];
        k.enemyMain6 = mains[5];
        k.enemyBase1 = bases[0];
        k.enemyBase2 = bases[1];
        k.enemyBase3 = bases[2];
        k.enemyBase4 = bases[3];
        k.enemyBase5 = bases[4];
        k.enemyBase6 = bases[5];
        CellMarkers("Unit1", 14, 22);
    }
}
