/*
 * Models one room or corridor of a generated map grid: its cell position, size, quarter-turn
 * rotation, doors and the spawn areas taken from a room prefab. One constructor copies a
 * RoomPrefab and turns it by a random number of quarter turns, and the other builds a bare
 * rectangle from explicit bounds. Door lookups and rotate keep the doors list and the doorSides
 * bitmask in step, and setTilesetType spreads a tileset value across linked grid cells. Spawning
 * happens in two phases: addEnemyPrefab and addContainerPrefab queue prefabs against an area
 * budget set by countEnemies and countContainers, then spawnEnemies and spawnContainers drain
 * those queues into the areas. The position methods drop single entities into a random area,
 * turning area-local centres into world space with the room's rotation and a cell size of 10
 * units.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Marked Serializable; the static fields carry NonSerialized and are shared by all instances
/// rather than stored per room.
/// </summary>
[Serializable]
public class Room
{
    /// <summary>
    /// Values for state; both constructors start a room at STATE_UNSET.
    /// </summary>
    [NonSerialized] public static int STATE_UNSET = 0;

    [NonSerialized] public static int STATE_SET = 1;

    /// <summary>
    /// Running counters handed out as countId, with rooms and corridors numbered separately;
    /// nothing in this class resets them, so numbering continues across every Room created.
    /// </summary>
    [NonSerialized] public static int COUNT_ROOMS = 0;

    [NonSerialized] public static int COUNT_CORRIDORS = 0;

    /// <summary>
    /// Multiplier on a prefab's scaled CharacterController radius; the square of the product is the
    /// floor area one spawned object uses up, so radius 0.5 at scale 1 costs (3 * 0.5)^2 = 2.25.
    /// </summary>
    [NonSerialized] public static float SPAWN_COL_FACTOR = 3f;

    public int state;

    /// <summary>
    /// Index into mapset.rooms used by getChilds; -1 for rooms built from explicit bounds.
    /// </summary>
    public int id;

    public int countId;

    /// <summary>
    /// Grid cell of the room's corner; with width and height in cells it gives the world-space
    /// centre ((x + width / 2) * 10, (z + height / 2) * 10) used by the spawn and position methods.
    /// </summary>
    public int x;

    public int z;

    public int width;

    public int height;

    /// <summary>
    /// Accumulated rotation in degrees, added to by rotate; it feeds the cos/sin that turn
    /// area-local centres into room space.
    /// </summary>
    public int rot;

    public int type;

    /// <summary>
    /// Height level: getChilds adds a bottom piece for any non-zero value and also a top piece for
    /// 2, and spawn heights add elevation * 5.
    /// </summary>
    public int elevation;

    /// <summary>
    /// -1 until setTilesetType assigns it.
    /// </summary>
    public int tilesetType;

    /// <summary>
    /// Door objects; doorSides mirrors their sides as an OR of Door.SIDE_* bits, and insertDoor and
    /// rotate update both together.
    /// </summary>
    public Array doors;

    public int doorSides;

    public bool corridor;

    /// <summary>
    /// Enemy spawn areas (AreaScript); areasContainer and areasTelep hold the container areas and
    /// the TelepAreaScriptData wrappers.
    /// </summary>
    public Array areas;

    public Array areasContainer;

    public Array areasTelep;

    public int difficulty;

    public bool isLeaf;

    public bool isMain;

    /// <summary>
    /// Total area of the enemy and container spawn areas; leftArea and leftContainersArea are the
    /// budgets still unspent after queued prefabs are charged.
    /// </summary>
    public float maxArea;

    public float maxAreaContainer;

    public float leftArea;

    public float leftContainersArea;

    /// <summary>
    /// Queues of PrefabGO, filled by addEnemyPrefab/addContainerPrefab and drained front-first by
    /// the spawn methods.
    /// </summary>
    public Array enemiesPrefabs;

    public Array containersPrefabs;

    public bool active;

    public bool pathfindingFlag;

    public int tilesetId;

    public int prefabId;

    public int propId;

    /// <summary>
    /// Copies a RoomPrefab's size and doors, turns the room by a random quarter-turn count and
    /// takes the prefab's areas; the room starts at grid origin.
    /// </summary>
    public Room(int id, RoomPrefab room)
    {
        this.active = false;
        this.id = id;
        this.x = 0;
        this.z = 0;
        this.width = room.width;
        this.height = room.height;
        this.state = STATE_UNSET;
        this.rot = 0;
        this.doorSides = 0;
        this.corridor = false;
        // Prefab rooms always count as rooms, never corridors.
        this.countId = COUNT_ROOMS++;
        this.type = 0;
        this.elevation = 0;
        this.tilesetType = -1;
        this.difficulty = -1;
        this.isLeaf = false;
        this.isMain = false;
        this.tilesetId = -1;
        // prefabId mirrors id for prefab rooms and is -1 for bare ones.
        this.prefabId = this.id;
        this.propId = -1;
        this.doors = new Array();
        // Doors go through insertDoor so doorSides is built up at the same time.
        for (int i = 0; i < room.doors.Length; i++)
        {
            DoorInfo doorInfo = room.doors[i];
            this.insertDoor(doorInfo.x, doorInfo.z, (int)doorInfo.side);
        }
        // Rotation has to follow the door copy, because rotate moves each door and swaps width and
        // height for odd quarter turns. It does not touch the areas; the position methods apply
        // rot to them later instead.
        int quarterTurns = Utils.randomInt(0, 3);
        this.rotate(quarterTurns * 90);
        this.areas = room.giveMeAreas();
        this.areasContainer = room.giveMeAreasContainer();
        // Each teleport area is wrapped in a TelepAreaScriptData, which carries the used flag read
        // by positionTelep.
        this.areasTelep = new Array();
        Array array = room.giveMeAreasTelep();
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            TelepAreaScript telepAreaScript = (current is TelepAreaScript) ? ((TelepAreaScript)current)
                                            : (TelepAreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(TelepAreaScript));
            this.areasTelep.Push(new TelepAreaScriptData(telepAreaScript));
            UnityRuntimeServices.Update(enumerator, telepAreaScript);
        }
        // Must run after areas and areasContainer are set, because both sum over those arrays to
        // fill maxArea/leftArea and the container pair.
        this.countEnemies();
        this.countContainers();
        this.enemiesPrefabs = new Array();
        this.containersPrefabs = new Array();
    }

    /// <summary>
    /// Builds a bare room or corridor at the given grid bounds with no doors or areas, so both area
    /// budgets come out as 0; flags is stored as type and id stays -1.
    /// </summary>
    public Room(int x, int z, int width, int height, bool isCorridor, int flags)
    {
        this.active = false;
        this.id = -1;
        this.x = x;
        this.z = z;
        this.width = width;
        this.height = height;
        this.state = STATE_UNSET;
        this.rot = 0;
        this.doorSides = 0;
        this.corridor = isCorridor;
        int countId;
        if (isCorridor)
        {
            countId = COUNT_CORRIDORS++;
        }
        else
        {
            countId = COUNT_ROOMS++;
        }
        this.countId = countId;
        this.type = flags;
        this.elevation = 0;
        this.tilesetType = -1;
        this.difficulty = -1;
        this.isLeaf = false;
        this.isMain = false;
        this.tilesetId = -1;
        this.prefabId = -1;
        this.propId = -1;
        this.doors = new Array();
        this.areas = new Array();
        this.areasContainer = new Array();
        this.areasTelep = new Array();
        this.countEnemies();
        this.countContainers();
        this.enemiesPrefabs = new Array();
        this.containersPrefabs = new Array();
    }

    /// <summary>
    /// Gathers the prefab pieces for this room in order: bottom (elevation 1 or 2), top (elevation
    /// 2 only), then the floor, which is always pushed. Example: elevation 2 with both pieces
    /// present gives [bottom, top, floor]; elevation 0 gives just [floor].
    /// </summary>
    public virtual Array getChilds(MapSetPrefab mapset)
    {
        Array array = new Array();
        GameObject room = mapset.rooms[this.id].room;
        RoomPrefab roomPrefab = (RoomPrefab)room.GetComponent(typeof(RoomPrefab));
        if (this.elevation != 0)
        {
            GameObject gameObject = roomPrefab.giveMeBottom();
            // The Unity object test skips a piece that is null or destroyed.
            if (gameObject) array.Push(gameObject);
            if (this.elevation == 2)
            {
                gameObject = roomPrefab.giveMeTop();
                if (gameObject) array.Push(gameObject);
            }
        }
        array.Push(roomPrefab.giveMeFloor());
        return array;
    }

    /// <summary>
    /// Resets the enemy budget: sums getArea over every enemy area into maxArea and sets leftArea
    /// to match, discarding any charges made by earlier addEnemyPrefab calls.
    /// </summary>
    public virtual void countEnemies()
    {
        this.maxArea = 0f;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.areas);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            AreaScript areaScript = (current is AreaScript) ? ((AreaScript)current)
                                    : (AreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(AreaScript));
            this.maxArea += areaScript.getArea();
            UnityRuntimeServices.Update(enumerator, areaScript);
        }
        this.leftArea = this.maxArea;
    }

    /// <summary>
    /// Same as countEnemies for the container areas, setting maxAreaContainer and
    /// leftContainersArea.
    /// </summary>
    public virtual void countContainers()
    {
        this.maxAreaContainer = 0f;
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.areasContainer);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            ContainerAreaScript containerAreaScript = (current is ContainerAreaScript) ? ((ContainerAreaScript)current)
                                                    : (ContainerAreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(ContainerAreaScript));
            this.maxAreaContainer += containerAreaScript.getArea();
            UnityRuntimeServices.Update(enumerator, containerAreaScript);
        }
        this.leftContainersArea = this.maxAreaContainer;
    }

    /// <summary>
    /// Queues a prefab for spawnEnemies and returns the remaining enemy budget. Only a prefab with
    /// a CharacterController is charged, by (SPAWN_COL_FACTOR * radius * lossyScale.x)^2; radius
    /// 0.5 at scale 2 costs (3 * 0.5 * 2)^2 = 9. The result can go negative, and nothing here
    /// refuses further prefabs.
    /// </summary>
    public virtual float addEnemyPrefab(GameObject e, int id)
    {
        this.enemiesPrefabs.Push(new PrefabGO(e, id));
        CharacterController characterController = (CharacterController)e.GetComponent(typeof(CharacterController));
        if (characterController) this.leftArea -= Mathf.Pow(Room.SPAWN_COL_FACTOR * characterController.radius * e.transform.lossyScale.x, 2);
        return this.leftArea;
    }

    /// <summary>
    /// Container counterpart of addEnemyPrefab, charging leftContainersArea by the same footprint
    /// formula.
    /// </summary>
    public virtual float addContainerPrefab(GameObject e, int id)
    {
        this.containersPrefabs.Push(new PrefabGO(e, id));
        CharacterController characterController = (CharacterController)e.GetComponent(typeof(CharacterController));
        if (characterController) this.leftContainersArea -= Mathf.Pow(Room.SPAWN_COL_FACTOR * characterController.radius * e.transform.lossyScale.x, 2);
        return this.leftContainersArea;
    }

    /// <summary>
    /// Drains enemiesPrefabs into the enemy areas. Each area of non-zero size gets a
    /// PosibleAreaSpawn holding its own budget and batch, and each pass gives the next queued
    /// prefab to a randomly picked area. When an area's budget reaches zero or below, it is removed
    /// and its batch spawned at once; areas still open when the loop ends spawn afterwards.
    /// Example: an area of 10 with three prefabs each costing 4 drops to 6, 2, then -2, and spawns
    /// all three together. Exceptions are caught and only logged.
    /// </summary>
    public virtual void spawnEnemies()
    {
        try
        {
            // World units per grid cell on x and z; the same 10 appears in every spawn and
            // position method.
            float cellWidth = 10;
            float cellDepth = 10;
            int attempts = 0;
            Array array = new Array();
            System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.areas);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                AreaScript areaScript = (current is AreaScript) ? ((AreaScript)current)
                                        : (AreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(AreaScript));
                float area = areaScript.getArea();
                UnityRuntimeServices.Update(enumerator, areaScript);
                // Zero-size areas are left out so they can never be picked.
                if (0 != area)
                {
                    array.Push(new PosibleAreaSpawn(areaScript, area));
                    UnityRuntimeServices.Update(enumerator, areaScript);
                }
            }
            CharacterController characterController = null;
            // Ends when either the prefab queue or the open areas run out; each pass shifts one
            // prefab, so there are at most as many passes as queued prefabs. Prefabs left over
            // when areas run out stay in the queue.
            while (this.enemiesPrefabs.length != 0 && 0 != array.length)
            {
                int index = Utils.randomInt(0, array.length - 1);
                object pickedEntry = array[index];
                PosibleAreaSpawn posibleAreaSpawn = (pickedEntry is PosibleAreaSpawn) ? ((PosibleAreaSpawn)pickedEntry)
                                                  : (PosibleAreaSpawn)Boo.Lang.Runtime.RuntimeServices.Coerce(pickedEntry,
                                                        typeof(PosibleAreaSpawn));
                object prefabEntry = this.enemiesPrefabs.Shift();
                PrefabGO prefabGO = (prefabEntry is PrefabGO) ? ((PrefabGO)prefabEntry)
                                  : (PrefabGO)Boo.Lang.Runtime.RuntimeServices.Coerce(prefabEntry, typeof(PrefabGO));
                CharacterController prefabController = (CharacterController)prefabGO.go.GetComponent(typeof(CharacterController));
                // A prefab without a CharacterController has already been shifted off the queue
                // and is dropped rather than spawned.
                if (prefabController)
                {
                    // Kept outside the loop so the leftover pass below takes its y offset from the
                    // last charged prefab's height.
                    characterController = prefabController;
                    posibleAreaSpawn.left = posibleAreaSpawn.left - Mathf.Pow(Room.SPAWN_COL_FACTOR * characterController.radius * prefabGO.go.transform.lossyScale.x,
                                                2);
                    posibleAreaSpawn.array.Push(prefabGO);
                    // Written as !(left > 0) so a budget of exactly zero also closes the area.
                    if (!(posibleAreaSpawn.left > 0))
                    {
                        array.RemoveAt(index);
                        if (posibleAreaSpawn.array.length != 0)
                        {
                            // Spawn centre is the room's world centre; y is elevation * 5 plus the
                            // area's local height less 10, raised by half the controller height,
                            // and rot lets the area orient its placements.
                            posibleAreaSpawn.@ref.spawn(posibleAreaSpawn.array, this.rot, (this.x + this.width / 2f) * cellWidth,
                                                        this.elevation * 5 + (posibleAreaSpawn.@ref.gameObject.transform.localPosition.y - 10) +
                                                        characterController.height / 2, (this.z + this.height / 2f) * cellDepth, true,
                                                        true);
                        }
                    }
                }
                attempts++;
            }
            // Areas whose budget never ran out still spawn whatever they were given; empty batches
            // are skipped.
            System.Collections.IEnumerator unfilledEnumerator = UnityRuntimeServices.GetEnumerator(array);
            while (unfilledEnumerator.MoveNext())
            {
                object unfilledEntry = unfilledEnumerator.Current;
                PosibleAreaSpawn posibleAreaSpawn = (unfilledEntry is PosibleAreaSpawn) ? ((PosibleAreaSpawn)unfilledEntry)
                                                  : (PosibleAreaSpawn)Boo.Lang.Runtime.RuntimeServices.Coerce(unfilledEntry, typeof(PosibleAreaSpawn));
                if (posibleAreaSpawn.array.length != 0)
                {
                    posibleAreaSpawn.@ref.spawn(posibleAreaSpawn.array, this.rot, (this.x + this.width / 2f) * cellWidth,
                                                this.elevation * 5 + (posibleAreaSpawn.@ref.gameObject.transform.localPosition.y - 10) +
                                                characterController.height / 2, (this.z + this.height / 2f) * cellDepth, true,
                                                true);
                    UnityRuntimeServices.Update(unfilledEnumerator, posibleAreaSpawn);
                }
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log("error spawnEnemies");
        }
    }

    /// <summary>
    /// Container version of spawnEnemies with the same queue-and-budget draining, except spawn
    /// heights get no controller offset and both trailing flags passed to spawn are false.
    /// </summary>
    public virtual void spawnContainers()
    {
        try
        {
            float cellWidth = 10;
            float cellDepth = 10;
            Array array = new Array();
            System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.areasContainer);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                ContainerAreaScript containerAreaScript = (current is ContainerAreaScript) ? ((ContainerAreaScript)current)
                                                        : (ContainerAreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(current,
                                                                typeof(ContainerAreaScript));
                float area = containerAreaScript.getArea();
                UnityRuntimeServices.Update(enumerator, containerAreaScript);
                if (0 != area)
                {
                    array.Push(new PosibleAreaSpawn(containerAreaScript, area));
                    UnityRuntimeServices.Update(enumerator, containerAreaScript);
                }
            }
            int attempts = 0;
            while (this.containersPrefabs.length != 0 && 0 != array.length)
            {
                int index = Utils.randomInt(0, array.length - 1);
                object pickedEntry = array[index];
                PosibleAreaSpawn posibleAreaSpawn = (pickedEntry is PosibleAreaSpawn) ? ((PosibleAreaSpawn)pickedEntry)
                                                  : (PosibleAreaSpawn)Boo.Lang.Runtime.RuntimeServices.Coerce(pickedEntry,
                                                        typeof(PosibleAreaSpawn));
                object prefabEntry = this.containersPrefabs.Shift();
                PrefabGO prefabGO = (prefabEntry is PrefabGO) ? ((PrefabGO)prefabEntry)
                                  : (PrefabGO)Boo.Lang.Runtime.RuntimeServices.Coerce(prefabEntry, typeof(PrefabGO));
                CharacterController characterController = (CharacterController)prefabGO.go.GetComponent(typeof(CharacterController));
                if (characterController)
                {
                    posibleAreaSpawn.left = posibleAreaSpawn.left - Mathf.Pow(Room.SPAWN_COL_FACTOR * characterController.radius * prefabGO.go.transform.lossyScale.x,
                                                2);
                    posibleAreaSpawn.array.Push(prefabGO);
                    if (!(posibleAreaSpawn.left > 0))
                    {
                        array.RemoveAt(index);
                        if (posibleAreaSpawn.array.length != 0)
                        {
                            posibleAreaSpawn.@ref.spawn(posibleAreaSpawn.array, this.rot, (this.x + this.width / 2f) * cellWidth,
                                                        this.elevation * 5 + (posibleAreaSpawn.@ref.gameObject.transform.localPosition.y - 10),
                                                        (this.z + this.height / 2f) * cellDepth, false, false);
                        }
                    }
                }
                attempts++;
            }
            System.Collections.IEnumerator unfilledEnumerator = UnityRuntimeServices.GetEnumerator(array);
            while (unfilledEnumerator.MoveNext())
            {
                object unfilledEntry = unfilledEnumerator.Current;
                PosibleAreaSpawn posibleAreaSpawn = (unfilledEntry is PosibleAreaSpawn) ? ((PosibleAreaSpawn)unfilledEntry)
                                                  : (PosibleAreaSpawn)Boo.Lang.Runtime.RuntimeServices.Coerce(unfilledEntry, typeof(PosibleAreaSpawn));
                if (posibleAreaSpawn.array.length != 0)
                {
                    posibleAreaSpawn.@ref.spawn(posibleAreaSpawn.array, this.rot, (this.x + this.width / 2f) * cellWidth,
                                                this.elevation * 5 + (posibleAreaSpawn.@ref.gameObject.transform.localPosition.y - 10),
                                                (this.z + this.height / 2f) * cellDepth, false, false);
                    UnityRuntimeServices.Update(unfilledEnumerator, posibleAreaSpawn);
                }
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log("error spawnContainers");
        }
    }

    /// <summary>
    /// Adds doors on different walls, with the count taken from Utils.randomInt(2, 4) and each door
    /// at a random cell along its wall. Walls are drawn from 0..3 without replacement: bit 0
    /// selects a horizontal wall (bottom/top, random x) over a vertical one (left/right, random z),
    /// and bit 1 selects the far wall. So 0 is left at x = 0, 1 bottom at z = 0, 2 right at x =
    /// width - 1, and 3 top at z = height - 1.
    /// </summary>
    public virtual void createDoors()
    {
        int doorCount = Utils.randomInt(2, 4);
        int doorX = 0;
        int doorZ = 0;
        Array array = new Array();
        for (int i = 0; i < 4; i++)
        {
            array.Push(i);
        }
        // Also stops if all four walls are used before doorCount is reached.
        for (int j = 0; j < doorCount && 0 != array.length;)
        {
            int index = Utils.randomInt(0, array.length - 1);
            int sideIndex = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(array[index]);
            array.RemoveAt(index);
            int side = 0;
            if ((sideIndex & 1) != 0)
            {
                if ((sideIndex & 2) != 0)
                {
                    doorZ = this.height - 1;
                    side = Door.SIDE_TOP;
                }
                else
                {
                    doorZ = 0;
                    side = Door.SIDE_BOTTOM;
                }
                doorX = Utils.randomInt(0, this.width - 1);
            }
            else
            {
                if ((sideIndex & 2) != 0)
                {
                    doorX = this.width - 1;
                    side = Door.SIDE_RIGHT;
                }
                else
                {
                    doorX = 0;
                    side = Door.SIDE_LEFT;
                }
                doorZ = Utils.randomInt(0, this.height - 1);
            }
            bool flag = true;
            if (flag)
            {
                this.insertDoor(doorX, doorZ, side);
                j++;
            }
            else
            {
                array.Push(sideIndex);
            }
        }
    }

    /// <summary>
    /// Creates a door at cell (x, z) on the given side, links it back to this room, appends it and
    /// ORs side into doorSides so the mask stays in step with the list. Duplicate sides or cells
    /// are not checked.
    /// </summary>
    public virtual Door insertDoor(int x, int z, int side)
    {
        Door door = new Door(x, z, side);
        door.room = this;
        this.doors.Push(door);
        this.doorSides |= side;
        return door;
    }

    /// <summary>
    /// Returns non-zero if a door is on side. Both the doorSides bits and a scan of the door list
    /// are checked, and a message with rot and both values is printed when they disagree. The
    /// masked bits are returned when set, otherwise 1 if the scan found a door, otherwise 0, so
    /// callers should test for non-zero rather than equality with side.
    /// </summary>
    public virtual int hasDoorSide(int side)
    {
        bool result = false;
        for (int i = 0; i < this.doors.length; i++)
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.doors[i], "side"), side))
                result = true;
        if (((this.doorSides & side) != 0) != result)
            Utils.print("Falla hasDoorSide[" + this.rot + "]: " + result + "    " + side + " & " + this.doorSides);
        int sides = this.doorSides & side;
        if (sides == 0)
        {
            sides = (result ? 1 : 0);
        }
        return sides;
    }

    /// <summary>
    /// Returns the first door on side. If none matches and rotate is true, turns the whole room by
    /// Door.rotation from the last door's side to the requested side and returns that last door,
    /// whose side rotate has just updated. With no doors, or rotate false, returns null.
    /// </summary>
    public virtual Door findDoor(int side, bool rotate)
    {
        Door door = null;
        for (int i = 0; i < this.doors.length; i++)
        {
            object obj = this.doors[i];
            door = (obj is Door) ? ((Door)obj)
                   : (Door)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(Door));
            if (door.side == side)
            {
                return door;
            }
        }
        if (rotate && door != null)
        {
            this.rotate(Door.rotation(door.side, side));
            return door;
        }
        return null;
    }

    /// <summary>
    /// Returns all doors on side as an exact-size array: a first pass counts matches, and a second
    /// fills them in list order. Gives an empty array, not null, when none match.
    /// </summary>
    public virtual Door[] findDoors(int side)
    {
        Door[] array = null;
        int count = 0;
        for (int i = 0; i < this.doors.length; i++)
        {
            bool flag = true;
            if (flag && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.doors[i], "side"), side))
                count++;
        }
        array = new Door[count];
        count = 0;
        for (int j = 0; j < this.doors.length; j++)
        {
            bool flag = true;
            if (flag && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.doors[j], "side"), side))
            {
                object obj = this.doors[j];
                array[count++] = (obj is Door) ? ((Door)obj)
                                 : (Door)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(Door));
            }
        }
        return array;
    }

    /// <summary>
    /// Turns the room within its own footprint by angle degrees. Sine and cosine are truncated to
    /// int, so float residue such as cos 90° ≈ -4e-8 becomes 0, and only multiples of 90 give the
    /// clean -1/0/1 values used below. Each door is turned about the origin, then shifted back into
    /// the grid. Example: 90° on a 3x2 room moves a door at (0,1) to (1,0), then by width - 1 on z
    /// to (1,2), and the room becomes 2x3.
    /// </summary>
    public virtual void rotate(int angle)
    {
        // Zero is a no-op and leaves rot unchanged.
        if (angle == 0) return;
        float radAngle = angle / 180f * Mathf.PI;
        int tCos = (int)Mathf.Cos(radAngle);
        int tSin = (int)Mathf.Sin(radAngle);
        this.rot += angle;
        for (int i = 0; i < this.doors.length; i++)
        {
            object obj = this.doors[i];
            Door door = (obj is Door) ? ((Door)obj)
                        : (Door)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(Door));
            int x = door.x;
            int z = door.z;
            door.x = x * tCos + z * tSin;
            door.z = z * tCos - x * tSin;
            door.side = Door.rotate(door.side, angle);
            if (tCos == -1)
            {
                door.x = door.x + (this.width - 1);
                door.z = door.z + (this.height - 1);
            }
            else if (tSin == 1)
                door.z = door.z + (this.width - 1);
            else if (tSin == -1) door.x = door.x + (this.height - 1);
        }
        // Odd quarter turns swap the footprint; this comes after the door loop because the offsets
        // there use the width and height from before the turn.
        if (tCos == 0)
        {
            int tmp;
            tmp = this.width;
            this.width = this.height;
            this.height = tmp;
        }
        // Each set side bit is mapped through Door.rotate on its own and the results are ORed, so
        // the mask keeps matching the rotated doors.
        this.doorSides =
            ((this.doorSides & Door.SIDE_LEFT) == 0 ? 0 : Door.rotate(Door.SIDE_LEFT, angle)) |
            ((this.doorSides & Door.SIDE_RIGHT) == 0 ? 0 : Door.rotate(Door.SIDE_RIGHT, angle)) |
            ((this.doorSides & Door.SIDE_TOP) == 0 ? 0 : Door.rotate(Door.SIDE_TOP, angle)) |
            ((this.doorSides & Door.SIDE_BOTTOM) == 0 ? 0 : Door.rotate(Door.SIDE_BOTTOM, angle));
    }

    /// <summary>
    /// Spreads tilesetType over connected grid cells. The maps are indexed [x - left][z - bottom]:
    /// tilesetTypeMap holds -1 for an unclaimed cell, corridorsMap a bitmask of open sides, and
    /// corridorsRefMap the rooms sharing each cell. Claiming a cell also sets every room listed in
    /// it, then each open side recurses into the rooms of the neighbouring cell. A claimed cell is
    /// never claimed again, which is what ends the recursion.
    /// </summary>
    public virtual void setTilesetType(int tilesetType, Array corridorsMap, Array tilesetTypeMap, Array corridorsRefMap, int left, int bottom)
    {
        // This cell's open-side bits decide which neighbours are visited below.
        int corridorMask = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(
            Boo.Lang.Runtime.RuntimeServices.GetSlice(corridorsMap[this.x - left], string.Empty, new object[] { this.z - bottom }));
        bool claimed = false;
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(
                Boo.Lang.Runtime.RuntimeServices.GetSlice(tilesetTypeMap[this.x - left], string.Empty, new object[] { this.z - bottom }), -1))
        {
            Boo.Lang.Runtime.RuntimeServices.SetSlice(tilesetTypeMap[this.x - left], string.Empty, new object[] { this.z - bottom, tilesetType });
            this.tilesetType = tilesetType;
            claimed = true;
            object cellEntry = Boo.Lang.Runtime.RuntimeServices.GetSlice(corridorsRefMap[this.x - left], string.Empty, new object[] { this.z - bottom });
            Array cellRooms = (cellEntry is Array) ? ((Array)cellEntry)
                          : (Array)Boo.Lang.Runtime.RuntimeServices.Coerce(cellEntry, typeof(Array));
            System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cellRooms);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                Room room = (current is Room) ? ((Room)current)
                            : (Room)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Room));
                room.tilesetType = tilesetType;
                UnityRuntimeServices.Update(enumerator, room);
            }
        }
        else if (this.tilesetType == -1)
            UnityEngine.Debug.Log("something in setTilesetType went wrong........ [" + (this.x - left) + "][" + (this.z - bottom) + "] " +
                                  Boo.Lang.Runtime.RuntimeServices.GetSlice(tilesetTypeMap[this.x - left], string.Empty, new object[] { this.z - bottom }) +
                                  " != " + this.tilesetType + " != " + tilesetType);
        // Only a cell claimed by this call spreads to its neighbours; reaching an already-claimed
        // cell stops the walk there.
        if (claimed)
        {
            for (int i = 0; i < 4; i++)
            {
                // Shift binds tighter than &, so this isolates bit i (1, 2, 4, 8) of the mask. A
                // bit that is clear or matches no Door.SIDE_* value leaves the neighbour equal to
                // this cell, and the check below skips it.
                int sideBit = corridorMask & 1 << (i & 31);
                int neighbourX = this.x;
                int neighbourZ = this.z;
                if (sideBit == Door.SIDE_LEFT)
                {
                    neighbourX--;
                }
                else if (sideBit == Door.SIDE_RIGHT)
                {
                    neighbourX++;
                }
                else if (sideBit == Door.SIDE_BOTTOM)
                {
                    neighbourZ--;
                }
                else if (sideBit == Door.SIDE_TOP) neighbourZ++;
                if (neighbourX != this.x || neighbourZ != this.z)
                {
                    object neighbourEntry = Boo.Lang.Runtime.RuntimeServices.GetSlice(corridorsRefMap[neighbourX - left], string.Empty, new object[] { neighbourZ - bottom });
                    Array neighbourRooms = (neighbourEntry is Array) ? ((Array)neighbourEntry)
                                   : (Array)Boo.Lang.Runtime.RuntimeServices.Coerce(neighbourEntry, typeof(Array));
                    System.Collections.IEnumerator neighbourEnumerator = UnityRuntimeServices.GetEnumerator(neighbourRooms);
                    while (neighbourEnumerator.MoveNext())
                    {
                        object neighbourCurrent = neighbourEnumerator.Current;
                        Room room = (neighbourCurrent is Room) ? ((Room)neighbourCurrent)
                                    : (Room)Boo.Lang.Runtime.RuntimeServices.Coerce(neighbourCurrent, typeof(Room));
                        room.setTilesetType(tilesetType, corridorsMap, tilesetTypeMap, corridorsRefMap, left, bottom);
                        UnityRuntimeServices.Update(neighbourEnumerator, room);
                    }
                }
            }
        }
    }

    public virtual void setDifficulty(int level)
    {
        this.difficulty = level;
    }

    /// <summary>
    /// Moves entity to the centre of a random enemy area and does nothing when the room has none.
    /// The centre is turned by rot, offset to the room's world centre, then turned -45° about the
    /// world origin before AreaScript.getLocation is asked for a spot that fits the entity's
    /// collision capsule. If that fails, the unturned point becomes the local position. Either way,
    /// EntityPositionFix, if present, is flagged.
    /// </summary>
    public virtual void positionEntity(GameObject entity)
    {
        if (0 != this.areas.length)
        {
            int index = Utils.randomInt(0, this.areas.length - 1);
            object obj = this.areas[index];
            AreaScript areaScript = (obj is AreaScript) ? ((AreaScript)obj)
                                    : (AreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(AreaScript));
            float cellWidth = 10;
            float cellDepth = 10;
            float cos = Mathf.Cos(this.rot * Mathf.PI / 180f);
            float sin = Mathf.Sin(this.rot * Mathf.PI / 180f);
            Pos center = areaScript.getCenter(this.elevation * 5 + (areaScript.gameObject.transform.localPosition.y - 10));
            bool placed = false;
            EntityMain entityMain = (EntityMain)entity.GetComponent(typeof(EntityMain));
            if (entityMain)
            {
                Vector3 vector = default(Vector3);
                vector.x = cos * center.x + sin * center.z + (this.x + this.width / 2f) * cellWidth;
                vector.y = center.y;
                vector.z = cos * center.z + sin * center.x + (this.z + this.height / 2f) * cellDepth;
                // Converts to polar form; atan only covers -90°..90°, so a negative x adds 180° to
                // reach the other half-plane. Subtracting 45° then keeps the distance. Example:
                // (10, 10) has angle 45° and distance ≈14.14 and becomes (14.14, 0).
                float angle = Mathf.Atan(vector.z / vector.x);
                if (!(vector.x >= 0)) angle += Mathf.PI;
                angle -= Mathf.PI / 4f;
                float distance = Mathf.Sqrt(vector.x * vector.x + vector.z * vector.z);
                vector.x = distance * Mathf.Cos(angle);
                vector.z = distance * Mathf.Sin(angle);
                Vector3 position = AreaScript.getLocation(vector, entityMain.GetCollisionAreaRadius(), entityMain.GetCollisionAreaHeight(),
                                   entityMain.GetCollisionAreaStepOffset(), entityMain.GetCollisionAreaCenter());
                // getLocation returning the query unchanged is treated as no spot found; otherwise
                // the result becomes the world position, 0.1 higher.
                if (position != vector)
                {
                    Vector3 worldPosition = entity.transform.position;
                    worldPosition.x = position.x;
                    worldPosition.z = position.z;
                    worldPosition.y = position.y + 0.1f;
                    entity.transform.position = worldPosition;
                    placed = true;
                }
            }
            // Fallback uses the room-space point without the 45° turn and writes localPosition,
            // not position.
            if (!placed)
            {
                Vector3 localPosition = entity.transform.localPosition;
                localPosition.x = cos * center.x + sin * center.z + (this.x + this.width / 2f) * cellWidth;
                localPosition.z = cos * center.z + sin * center.x + (this.z + this.height / 2f) * cellDepth;
                localPosition.y = center.y + 0.1f;
                entity.transform.localPosition = localPosition;
            }
            EntityPositionFix entityPositionFix = (EntityPositionFix)entity.GetComponent(typeof(EntityPositionFix));
            if (entityPositionFix) entityPositionFix.needFix = true;
        }
    }

    /// <summary>
    /// Container counterpart of positionEntity: the same transform, but getLocation is queried with
    /// size 1, height 1, step 0 and a zero centre, and its result is always used as the world
    /// position, 0.1 higher.
    /// </summary>
    public virtual void positionContainer(GameObject entity)
    {
        if (0 != this.areasContainer.length)
        {
            int index = Utils.randomInt(0, this.areasContainer.length - 1);
            object obj = this.areasContainer[index];
            AreaScript areaScript = (obj is AreaScript) ? ((AreaScript)obj)
                                    : (AreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(AreaScript));
            Pos center = areaScript.getCenter(this.elevation * 5 + (areaScript.gameObject.transform.localPosition.y - 10));
            float cellWidth = 10;
            float cellDepth = 10;
            float cos = Mathf.Cos(this.rot * Mathf.PI / 180f);
            float sin = Mathf.Sin(this.rot * Mathf.PI / 180f);
            Vector3 vector = default(Vector3);
            vector.x = cos * center.x + sin * center.z + (this.x + this.width / 2f) * cellWidth;
            vector.y = center.y;
            vector.z = cos * center.z + sin * center.x + (this.z + this.height / 2f) * cellDepth;
            float angle = Mathf.Atan(vector.z / vector.x);
            if (!(vector.x >= 0)) angle += Mathf.PI;
            angle -= Mathf.PI / 4f;
            float distance = Mathf.Sqrt(vector.x * vector.x + vector.z * vector.z);
            vector.x = distance * Mathf.Cos(angle);
            vector.z = distance * Mathf.Sin(angle);
            Vector3 position = AreaScript.getLocation(vector, 1f, 1f, 0f, Vector3.zero);
            Vector3 worldPosition = entity.transform.position;
            worldPosition.x = position.x;
            worldPosition.z = position.z;
            worldPosition.y = position.y + 0.1f;
            entity.transform.position = worldPosition;
            EntityPositionFix entityPositionFix = (EntityPositionFix)entity.GetComponent(typeof(EntityPositionFix));
            if (entityPositionFix) entityPositionFix.needFix = true;
        }
    }

    /// <summary>
    /// Places a portal entity at a teleport area, preferring areas not used yet. The chosen data is
    /// marked used and handed to the entity's NeutralPortalBehaviour, and the position follows the
    /// same transform as positionContainer.
    /// </summary>
    public virtual void positionTelep(GameObject entity)
    {
        if (0 != this.areasTelep.length)
        {
            Array array = new Array();
            System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.areasTelep);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                TelepAreaScriptData telepAreaScriptData = (current is TelepAreaScriptData) ? ((TelepAreaScriptData)current)
                        : (TelepAreaScriptData)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(TelepAreaScriptData));
                if (!telepAreaScriptData.used)
                {
                    array.Push(telepAreaScriptData);
                    UnityRuntimeServices.Update(enumerator, telepAreaScriptData);
                }
            }
            // When every area is already used, the first one is reused so the entity is still
            // placed.
            if (array.length == 0) array.Push(this.areasTelep[0]);
            int index = Utils.randomInt(0, array.length - 1);
            object scriptEntry = UnityRuntimeServices.GetProperty(array[index], "scriptRef");
            TelepAreaScript telepAreaScript = (scriptEntry is TelepAreaScript) ? ((TelepAreaScript)scriptEntry)
                                              : (TelepAreaScript)Boo.Lang.Runtime.RuntimeServices.Coerce(scriptEntry, typeof(TelepAreaScript));
            // Marking before positioning means later calls skip this area while any unused one
            // remains.
            Boo.Lang.Runtime.RuntimeServices.SetProperty(array[index], "used", true);
            NeutralPortalBehaviour neutralPortalBehaviour =
                entity.GetComponent(typeof(NeutralPortalBehaviour)) as NeutralPortalBehaviour;
            object chosenData = array[index];
            neutralPortalBehaviour.aparitionAreaRef = (chosenData is TelepAreaScriptData) ? ((TelepAreaScriptData)chosenData)
                                                      : (TelepAreaScriptData)Boo.Lang.Runtime.RuntimeServices.Coerce(chosenData,
                                                              typeof(TelepAreaScriptData));
            Pos center = telepAreaScript.getCenter(this.elevation * 5 + (telepAreaScript.gameObject.transform.localPosition.y - 10));
            float cellWidth = 10;
            float cellDepth = 10;
            float cos = Mathf.Cos(this.rot * Mathf.PI / 180f);
            float sin = Mathf.Sin(this.rot * Mathf.PI / 180f);
            Vector3 vector = default(Vector3);
            vector.x = cos * center.x + sin * center.z + (this.x + this.width / 2f) * cellWidth;
            vector.y = center.y;
            vector.z = cos * center.z + sin * center.x + (this.z + this.height / 2f) * cellDepth;
            float angle = Mathf.Atan(vector.z / vector.x);
            if (!(vector.x >= 0)) angle += Mathf.PI;
            angle -= Mathf.PI / 4f;
            float distance = Mathf.Sqrt(vector.x * vector.x + vector.z * vector.z);
            vector.x = distance * Mathf.Cos(angle);
            vector.z = distance * Mathf.Sin(angle);
            Vector3 position = AreaScript.getLocation(vector, 1f, 1f, 0f, Vector3.zero);
            Vector3 worldPosition = entity.transform.position;
            worldPosition.x = position.x;
            worldPosition.z = position.z;
            worldPosition.y = position.y + 0.1f;
            entity.transform.position = worldPosition;
            EntityPositionFix entityPositionFix = (EntityPositionFix)entity.GetComponent(typeof(EntityPositionFix));
            if (entityPositionFix) entityPositionFix.needFix = true;
        }
    }
}
