/*
 * Builds a procedural dungeon of prefab rooms joined by one-cell corridors, then instantiates it
 * as Unity objects and fills it with enemies and containers. create picks or reuses a per-map seed
 * and calls generateMap, which attaches main rooms as a tree (generateMainRooms), hangs extra
 * branches off them (generateAdditionalRooms), and uses insertRoom for collision-free placement
 * and Path.createPath to route corridors. contructStructure then turns the placed rooms and
 * corridor cells into grids, raises some areas with elevateRoom, and instantiates floor tiles,
 * ramps, room prefabs, props and difficulty markers. The rooms, corridors, checkList, areasMap and
 * mainRoomsList fields carry state from one phase to the next, so the phases must run in this
 * order. Creatures are spawned by Update only after a frame countdown set at the end of create,
 * and static fields expose the map bounds and per-map records of dead entities to other code.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Start stores the component in the static instance field, so getGenerator returns the most
/// recently started Generator. destroy followed by create rebuilds the map on the same component,
/// which is what the debug Regenerate button does.
/// </summary>
[System.Serializable]
public class Generator : MonoBehaviour
{
	/// <summary>
	/// Number of rooms in the main tree. generateMap keeps retrying until exactly this many are
	/// attached, and the value also sizes the initial tile grid and the AreasMap.
	/// </summary>
	public int              roomsMainCount = 0;
	/// <summary>
	/// Extra rooms hung off main rooms as side branches. Zero makes generateAdditionalRooms return
	/// right after it has assigned difficulties to the main rooms.
	/// </summary>
	public int              roomsAdditionalCount = 0;
	/// <summary>
	/// 1-based index into mapSet.rooms that forces the prefab of rooms[0]; 0 leaves it to the
	/// weighted random pick. Example: firstRoomId 3 uses mapSet.rooms[2].
	/// </summary>
	public int firstRoomId;
	/// <summary>
	/// Same rule as firstRoomId, applied to the room object at index roomsMainCount - 1 of the
	/// rooms array.
	/// </summary>
	public int lastRoomId;

	/// <summary>
	/// Bounds passed to Utils.randomInt for corridor lengths when additional rooms are placed.
	/// corridorMaxSize also feeds the AreasMap size in generateMainRooms.
	/// </summary>
	public int				corridorMinSize = 0;
	public int				corridorMaxSize = 0;
	/// <summary>
	/// Threshold for a roll of Utils.randomInt(1, 100): a roll below this value gives the corridor
	/// a random length, and any other roll gives length 0.
	/// </summary>
	public int              corridorPercentage;

	/// <summary>
	/// contructStructure raises up to elevateOne random active rooms to level 1. It then raises up
	/// to elevateOne + elevateTwo of the rooms that ended at level 1 to level 2.
	/// </summary>
	public int				elevateOne;
	public int				elevateTwo;

	/// <summary>
	/// Bitmask of Door sides. generateMainRooms prefers an unset door on one of these sides and
	/// passes the bits to insertRoom as push directions.
	/// </summary>
	public eSide 			tendency = 0;

	public bool				useProps = true;

	/// <summary>
	/// Turns on the OnGUI debug panel with the console, Regenerate, Clean Console and Reload
	/// buttons.
	/// </summary>
	public bool				generatorDebuger = false;
	/// <summary>
	/// Read by Update to show or hide the difficulty markers placed over each room.
	/// </summary>
	public bool				showDifficulty = false;
	
	/// <summary>
	/// Goes false when a Generator is constructed and back to true only when Update finishes the
	/// spawn countdown. EstaTodoListo reports this flag.
	/// </summary>
	[System.NonSerialized]
	static public bool		generated = true;

	[System.NonSerialized]
	static private Generator instance;
	/// <summary>
	/// Layer index cache. -1 means it has not been looked up yet.
	/// </summary>
	[System.NonSerialized]
	static private int cameraColliderLayer = -1;
	
	/// <summary>
	/// When 0 or greater, insertRoom logs its decisions for the non-corridor room whose countId
	/// equals this value.
	/// </summary>
	[System.NonSerialized]
	static public int       DEBUG_ROOMID = -1;

	/// <summary>
	/// Number of Update calls left before creatures spawn. It is set from GENERATION_WAITING_TIMES
	/// at the end of create.
	/// </summary>
	[System.NonSerialized]
	static private int generatedALMOST;
	[System.NonSerialized]
	static public int       GENERATION_WAITING_TIMES = 30;
	
	//////////////////////////////////////////////////////////////////
	
	private Array			tiles;
	/// <summary>
	/// Every Room object made for the map, main and additional, in creation order. Index 0 is the
	/// first room placed, and entries that never get attached stay inactive.
	/// </summary>
	private Array			rooms;
	/// <summary>
	/// One-cell corridor Rooms built from path nodes. Each one's type is the mask of the sides it
	/// opens to.
	/// </summary>
	private Array			corridors;
	/// <summary>
	/// Everything actually placed, both rooms and corridor cells. contructStructure derives the map
	/// bounds from it.
	/// </summary>
	private Array			checkList;
	/// <summary>
	/// Spatial index of placed rooms and corridor cells. It answers the overlap queries in
	/// insertRoom and the neighbor lookups in PF_addRoomInfo, elevateRoom and the ramp logic.
	/// </summary>
	private AreasMap		areasMap;
	
	/// <summary>
	/// colors gets 1024 random colors in Start. objects collects every instantiated GameObject so
	/// destroyObjects can remove them.
	/// </summary>
	private Array			colors;
	private Array			objects;
	
	/// <summary>
	/// Per-phase durations, measured with realtimeSinceStartup and printed at the end of create.
	/// </summary>
	private float			time_inserting;
	private float			time_pathFinding;
	private float			time_drawing;
	private float			time_elevating;
	private float			time_criaturing;
	private int             activeRooms;
	private int             activeCorridors;
	
	/// <summary>
	/// Main rooms in the order they were attached. generateMap compares its length with
	/// roomsMainCount, and getFirstRoom and getLastRoom read its ends.
	/// </summary>
	private Array			mainRoomsList;
	
	/// <summary>
	/// Parent objects created by contructStructure for room prefabs, corridor tiles and difficulty
	/// markers.
	/// </summary>
	private GameObject		goRooms;
	private GameObject		goCorridors;
	private GameObject		goDiffs;
	
	/// <summary>
	/// Last showDifficulty value applied to the markers, so Update only touches the renderers when
	/// the flag changes.
	/// </summary>
	private bool            lastDiffState;

	[System.NonSerialized]
	static public float         mapLeft;
	[System.NonSerialized]
	static public float         mapTop;
	[System.NonSerialized]
	static public float         mapWidth;
	[System.NonSerialized]
	static public float         mapHeight;

    [System.NonSerialized]
    private bool newGeneratedMap = false;

    [System.NonSerialized]
    static public Hashtable entitiesGenerated = null;
    //////////////////////////////////////////////////////////////////
    
    
    static public bool Existe()
    {
        // True once some Generator has run Start.
        return getGenerator() != null;
    }

    static public bool EstaTodoListo()
    {
        // Reports whether creature spawning has finished for the current map.
        return generated;
    }
    
    
    // Update is called once per frame
    public virtual void Update ()
	{
        // The countdown only runs while generated is false. With the default 30, creatures spawn
        // on the 30th Update after create, and only then does generated become true.
        if (!generated && generatedALMOST > 0)
        {
            if (--generatedALMOST == 0)
            {
                createCriatures();
                generated = true;
            }
        }
        
	    if(goDiffs)
	    {
            // Pushes showDifficulty to every renderer under the Difficulty parent, but only when
            // the flag changed since the last push.
            if (lastDiffState != showDifficulty)
            {
                Component[] renderers = goDiffs.GetComponentsInChildren(typeof(Renderer));
                for (var i = 0; i < renderers.Length; ++i)
					((Renderer)renderers[i]).enabled = showDifficulty;
                
                lastDiffState = showDifficulty;
            }
	    }
	}
	
	void OnGUI ()
	{
		// Debug panel, drawn only when generatorDebuger is set.
		if (generatorDebuger)
		{
			Utils.console = GUI.TextArea(new Rect(10, 60, 400, 600), Utils.console, 79014);
			// destroy must come before create, so the old tile objects and lists are cleared
			// before create fills them again.
			if (GUI.Button(new Rect(10, 10, 100, 40), "Regenerate"))
			{
				destroy();
				create();
			}
			// Empties the shared text shown in the console area.
			if (GUI.Button(new Rect(120, 10, 100, 40), "Clean Console"))
			{
				Utils.cleanConsole();
			}
            if (GUI.Button(new Rect(230, 10, 100, 40), "Reload"))
            {
                // Reloads the whole scene by name, which discards this map entirely.
                Application.LoadLevel("Map01");
            }
        }
    }
	

	
	/// <summary>
	/// Clears the static generated flag, so code polling EstaTodoListo treats the map as not ready
	/// until the new instance finishes its countdown.
	/// </summary>
	public Generator ()
	{
		useProps = true;
		generated = false;
	}
	
	static public Generator getGenerator ()
	{
		return instance;
	}
	
	void Start ()
	{
		instance = this;
        // Starting with the inverse of showDifficulty makes the first Update after the Difficulty
        // parent exists apply the current flag to the markers.
        lastDiffState = !showDifficulty;
		
        // Created only once. Later Starts keep the existing dead-entity records.
        if(entitiesGenerated == null)
            entitiesGenerated = new Hashtable();

		// Fills colors with 1024 random RGB values drawn from Unity's global random state, not
		// from the seeded Utils generator.
		colors = new Array(1024);
		for(var i = 0; i < colors.length; ++i)
			colors[i] = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
		objects = new Array();
	}
	
	/// <summary>
	/// Removes built objects and empties the tile, room, corridor and placement lists. A later
	/// create rebuilds all of them.
	/// </summary>
	public virtual void destroy ()
	{
		destroyObjects();

		if(tiles != null)
			tiles.Clear();
		if(rooms != null)
			rooms.Clear();
		if(corridors != null)
			corridors.Clear();
		if(checkList != null)
			checkList.Clear();
	}
	
	/// <summary>
	/// Also resets the static Door.COUNT before destroying every object recorded in objects.
	/// </summary>
	public virtual void destroyObjects ()
	{
		Door.COUNT = 0;
        
		foreach (GameObject goTmp in objects)
		{
			Destroy(goTmp);
		}
		objects.Clear();
	}

	/// <summary>
	/// Records the entity as dead in the table of the current mapType and mapID. It does nothing
	/// when no table exists for that map.
	/// </summary>
	static public void entityDies (int id)
	{
        if (entitiesGenerated == null) return;
		if (entitiesGenerated.ContainsKey(QuestSystem.mapType) && ((Hashtable)entitiesGenerated[QuestSystem.mapType]).ContainsKey(QuestSystem.mapID))
			((Hashtable)((Hashtable)entitiesGenerated[QuestSystem.mapType])[QuestSystem.mapID])[id] = true;
	}

	/// <summary>
	/// True only for a positive id that is recorded in the current map's table. Ids start at 1 in
	/// createCriatures, so they can pass this test.
	/// </summary>
	static public bool isEntityDead (int id)
	{
		return id > 0 && entitiesGenerated.ContainsKey(QuestSystem.mapType) && ((Hashtable)entitiesGenerated[QuestSystem.mapType]).ContainsKey(QuestSystem.mapID) && ((Hashtable)((Hashtable)entitiesGenerated[QuestSystem.mapType])[QuestSystem.mapID]).ContainsKey(id);
	}

	/// <summary>
	/// Builds the whole map for the current QuestSystem map type and id. It chooses the seed, lays
	/// out rooms, builds the objects, turns the result by 45°, and starts the creature countdown
	/// that Update finishes.
	/// </summary>
	public virtual void create ()
	{
	    // Zeroes the generator's yaw so that all placement below happens on unrotated world axes.
	    // The 45° turn is applied only after building.
	    var rotateY = this.gameObject.transform.rotation;
        var eulerAngles = rotateY.eulerAngles;
        eulerAngles.y = 0;
        rotateY.eulerAngles = eulerAngles;
        this.gameObject.transform.rotation = rotateY;
        
        // Default seed for a map seen for the first time. It is stored on the player so the same
        // map can be rebuilt identically later.
        var seed = Utils.randomInt(1000, 10000);
        
        var player = (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));

        // Seeds live in the player's mapsSeeds table, keyed by mapType and then mapID.
        if(player.components.mapsSeeds.ContainsKey(QuestSystem.mapType))
        {
            if(((Hashtable)player.components.mapsSeeds[QuestSystem.mapType]).ContainsKey(QuestSystem.mapID))
            {
                // Revisit: the stored seed reproduces the same layout. The existing dead-entity
                // table is kept, and an empty one is made only if it is missing.
                seed = (int)((Hashtable)player.components.mapsSeeds[QuestSystem.mapType])[QuestSystem.mapID];
                if(!entitiesGenerated.ContainsKey(QuestSystem.mapType))
                    entitiesGenerated[QuestSystem.mapType] = new Hashtable();
                if(!((Hashtable)entitiesGenerated[QuestSystem.mapType]).ContainsKey(QuestSystem.mapID))
                    ((Hashtable)entitiesGenerated[QuestSystem.mapType])[QuestSystem.mapID] = new Hashtable();
                newGeneratedMap = false;
            }
            else
            {
                ((Hashtable)player.components.mapsSeeds[QuestSystem.mapType])[QuestSystem.mapID] = seed;
                // New map of a known type: its seed is stored and its dead-entity table starts
                // empty, replacing any old one.
                if(!entitiesGenerated.ContainsKey(QuestSystem.mapType))
                    entitiesGenerated[QuestSystem.mapType] = new Hashtable();
                ((Hashtable)entitiesGenerated[QuestSystem.mapType])[QuestSystem.mapID] = new Hashtable();
                newGeneratedMap = true;
            }
        }
        else
        {
            // First map of this type: both the seed table and the entity table are created for it.
            player.components.mapsSeeds[QuestSystem.mapType] = new Hashtable();
            ((Hashtable)player.components.mapsSeeds[QuestSystem.mapType])[QuestSystem.mapID] = seed;
            entitiesGenerated[QuestSystem.mapType] = new Hashtable();
            ((Hashtable)entitiesGenerated[QuestSystem.mapType])[QuestSystem.mapID] = new Hashtable();
            newGeneratedMap = true;
        }

		// Every Utils random call from here on follows this seed, so layout and choices repeat
		// whenever the seed repeats.
		Utils.setRandomSeed(seed);

        WebDebug.Log("la seed es: " + seed);
        
		float lastTime = Time.realtimeSinceStartup;
		time_inserting = 0;
		time_pathFinding = 0;
		time_drawing = 0;
		time_elevating = 0;
		time_criaturing = 0;
		
		// Grid side is ceil(sqrt(roomsMainCount)) times 7 cells. Example: 10 main rooms give
		// ceil(3.16) = 4, so the grid is 28 by 28 Tile objects.
		float size = Mathf.Ceil(Mathf.Sqrt(roomsMainCount));
		float wholeSize = size * 7;
		
		mapWidth = wholeSize;
		mapHeight = wholeSize;
		
		// tiles holds one Array row per y, each with mapWidth fresh Tile objects.
		tiles = new Array((object)mapHeight);
		for (var y = 0; y < mapWidth; ++y)
		{
			tiles[y] = new Array((object)mapWidth);
			for (var x = 0; x < mapHeight; ++x)
			{
				((Array)tiles[y])[x] = new Tile();
			}
		}
		
		// Must run before contructStructure, which reads the rooms, corridors, checkList and
		// areasMap that generateMap fills.
		generateMap();
		
		float constructStructure_lastTime = Time.realtimeSinceStartup;
		// time_drawing covers the grids, elevation, tile and room instantiation done inside
		// contructStructure.
		contructStructure();
		time_drawing = Time.realtimeSinceStartup - constructStructure_lastTime;


		constructStructure_lastTime = Time.realtimeSinceStartup;
		time_criaturing = Time.realtimeSinceStartup - constructStructure_lastTime;
		
		// Prints the seed, the phase timings and the activeRooms and activeCorridors counters to
		// the console.
		Utils.print("");
		Utils.print("-------------------------------");
		Utils.print("SEED: "+Utils.getRandomSeed());
		Utils.print("-------------------------------");
		Utils.print("creation time: " + (Time.realtimeSinceStartup - lastTime));
		Utils.print("Time inserting: " + time_inserting);
		Utils.print("Time: pathFinding: " + time_pathFinding);
		Utils.print("Time: drawing: " + time_drawing);
		Utils.print("Time: elevating: " + time_elevating);
		Utils.print("Time: criaturing: " + time_criaturing);
		Utils.print("-------------------------------");
		Utils.print("ActiveRooms: " + activeRooms);
		Utils.print("ActiveCorridors: " + activeCorridors);
		Utils.print("-------------------------------");
		Utils.print("");
		
        
        
        // Turns the generator to a 45° yaw, and with it every tile, room and marker parented under
        // it.
        int generatorAngle = 45;
        var rotateX = this.gameObject.transform.rotation;
        var generatorEuler = rotateX.eulerAngles;
        generatorEuler.y = generatorAngle;
        rotateX.eulerAngles = generatorEuler;
        this.gameObject.transform.rotation = rotateX;
        


        // Turns the entity manager's transform to the same 45° yaw.
        int managerAngle = 45;
        var rotatez = EntityManager.getManager().transform.rotation;
        var managerEuler = rotatez.eulerAngles;
        managerEuler.y = managerAngle;
        rotatez.eulerAngles = managerEuler;
        EntityManager.getManager().transform.rotation = rotatez;
        
        
        // Rotates the player's x and z about the world origin by -45° in this formula, which for
        // Unity's yaw convention matches a +45° yaw. Example: (10, y, 0) becomes about (7.07, y,
        // -7.07).
        var posf = PlayerController.getPlayer().transform.position;
        var rotateMapWorldOffset = -45.0f * Mathf.Deg2Rad;
        PlayerController.getPlayer().transform.position = new Vector3(
            posf.x * Mathf.Cos(rotateMapWorldOffset) - posf.z * Mathf.Sin(rotateMapWorldOffset),
            posf.y,
            posf.x * Mathf.Sin(rotateMapWorldOffset) + posf.z * Mathf.Cos(rotateMapWorldOffset));
        

        // Starts the countdown that Update uses before calling createCriatures and setting
        // generated.
        generatedALMOST = GENERATION_WAITING_TIMES;


        MiniMap.ReadyForThis = true;
	}
	
	/// <summary>
	/// Converts the placed layout into Unity objects. It builds cell grids over the padded bounding
	/// box, marks door openings, raises rooms and corridors with elevateRoom, and instantiates
	/// corridor tiles (including ramps), room prefabs, props and difficulty markers. It assumes
	/// generateMap has filled rooms, corridors, checkList and areasMap, and that a MapSetPrefab
	/// sits on the same object.
	/// </summary>
	public virtual void contructStructure ()
	{
		// Three parent objects under the generator keep rooms, corridor tiles and difficulty
		// markers grouped.
		goRooms = new GameObject("Rooms");
		goRooms.transform.parent = this.gameObject.transform;
		
		goCorridors = new GameObject("Corridors");
		goCorridors.transform.parent = this.gameObject.transform;

	    goDiffs = new GameObject("Difficulty");
		goDiffs.transform.parent = this.gameObject.transform;
        
		// escala maxima, segun lo generado
		int minX = 1;
		int minZ = 1;
		int maxX = 0;
		int maxZ = 0;
		// Bounding box over every placed room and corridor cell. Because the starting values are
		// min 1 and max 0, the box always spans at least from 0 to 1 on each axis.
		foreach (Room room in checkList)
		{
		    if(room.x < minX)
				minX = room.x;
			if(room.z < minZ)
				minZ = room.z;
			if(room.x + room.width > maxX)
				maxX = room.x + room.width;
			if(room.z + room.height > maxZ)
				maxZ = room.z + room.height;
		}

        // One spare cell on each side leaves room for the door openings marked just outside rooms.
        minX -= 1;
        maxX += 1;
        minZ -= 1;
        maxZ += 1;

        // Inclusive cell counts. Example: placed x from 0 to 12 pads to -1 and 13, giving width
        // 15.
        var width  = (maxX - minX + 1);
        var height = (maxZ - minZ + 1);

        // World bounds at 10 units per cell. Example: minX -1 gives mapLeft -10; mapTop uses maxZ,
        // the top edge.
        mapLeft   = minX * 10.0f;
        mapTop    = maxZ * 10.0f;
        mapWidth  = width * 10.0f;
        mapHeight = height * 10.0f;

        
		// creo un mapa de ids de habitacion y corridor subid
		Array roomsIDMap = new Array(width);
		// Five grids indexed [x - minX][z - minZ]. roomsIDMap holds the open-side mask of each
		// cell, typesIDMap is read back below as the cell's elevation level, rotsIDMap as its
		// tileset index (-1 means none), corridorsSidesMap lists the corridor Rooms at the cell,
		// and elevationsIDMap holds a ramp offset.
		Array typesIDMap = new Array(width);
		Array rotsIDMap  = new Array(width);
		Array corridorsSidesMap = new Array(width);
		Array elevationsIDMap = new Array(width);
		
		for(var i = 0; i < width; ++ i)
		{
			roomsIDMap[i] = new Array(height);
			typesIDMap[i] = new Array(height);
            rotsIDMap[i]  = new Array(height);
            corridorsSidesMap[i] = new Array(height);
            elevationsIDMap[i] = new Array(height);

			for(var j = 0; j < height; ++ j)
			{
				((Array)roomsIDMap[i])[j] = 0;
				((Array)typesIDMap[i])[j] = 0;
                ((Array)rotsIDMap[i])[j] = -1;
				((Array)corridorsSidesMap[i])[j] = new Array();
				((Array)elevationsIDMap[i])[j] = 0;
			}
		}
		
		// Each corridor cell ORs its side mask into its grid cell and registers itself in the side
		// list for that cell.
		foreach (Room room in corridors)
		{
			((Array)roomsIDMap[room.x - minX])[room.z - minZ] = (int)((Array)roomsIDMap[room.x - minX])[room.z - minZ] | room.type;
			((Array)((Array)corridorsSidesMap[room.x - minX])[room.z - minZ]).Push(room);
				
		}
		
		MapSetPrefab mapSet = (MapSetPrefab)this.GetComponent(typeof(MapSetPrefab));
		
		// Each corridor Room picks a random tileset index and writes its data into the grids
		// through setTilesetType.
		if(mapSet.tileset.Length != 0)
		{
			foreach (Room room in corridors)
			{
                room.setTilesetType(Utils.randomInt(0, mapSet.tileset.Length - 1), roomsIDMap, rotsIDMap, corridorsSidesMap, minX, minZ);
			}
		}
		
		
		// Every door of an active room opens the cell just outside it by ORing in the door's side
		// rotated by 180°. Example: a left door at room cell (3,5) marks cell (2,5) with the
		// rotated bit.
		foreach (Room room in rooms)
		{
			if(room.active)
			{
				foreach (Door door in room.doors)
				{
					int checkX = room.x + door.x;
					int checkZ = room.z + door.z;
				
					if(door.side == Door.SIDE_LEFT)
						checkX -= 1;	
					else if(door.side == Door.SIDE_RIGHT)
						checkX += 1;
					else if(door.side == Door.SIDE_BOTTOM)
						checkZ -= 1;
					else
						checkZ += 1;
					
					// Skipped when the linked door sits in the next cell (Manhattan distance 1),
					// as with two touching rooms linked by insertRoom. In that case no corridor
					// cell lies between them.
					if(!(door.link != null && (Mathf.Abs((room.x + door.x) - (door.link.room.x + door.link.x)) + Mathf.Abs((room.z + door.z) - (door.link.room.z + door.link.z)))== 1 ))
					{
	                    // A door cell outside the padded grid throws on indexing. The error is
	                    // logged and that door gets no opening.
	                    try
                        {
    						((Array)roomsIDMap[checkX - minX])[checkZ - minZ]
    						 	= (int)((Array)roomsIDMap[checkX - minX])[checkZ - minZ] | Door.rotate(door.side, 180);
                        }
                        catch(Exception)
                        {
                            Debug.Log("Error!!!!");
                            Debug.Log("cX: " + checkX + " | left: " + minX);
                            Debug.Log("cZ: " + checkZ + " | bottom: " + minZ);
                        }
					}
				}
			}
		}
		
        
		float lastTime = Time.realtimeSinceStartup;		
        
        // Indices of active rooms. Each pass removes the room it picks, so no room is drawn twice
        // in one pass.
        var candidates = new Array();
        for(var i = 0; i < rooms.length; ++ i)
	        if(((Room)rooms[i]).active)
                candidates.Push(i);
                
        var countOne = elevateOne;
        var countTwo = elevateOne + elevateTwo;
        
        // First pass: up to elevateOne random rooms rise to level 1, and elevateRoom spreads the
        // level through their doors into corridors and neighbors.
        for(var i = 0; i < countOne && i < candidates.length; ++ i)
        {
            var rnd = Utils.randomInt(0, candidates.length-1);
            elevateRoom((Room)rooms[(int)candidates[rnd]], new ElevateData(minX, minZ, roomsIDMap, typesIDMap, 1));
				
				
			candidates.RemoveAt(rnd);
        }
        candidates.Clear();
        
        // Second pass draws only from rooms that ended at level 1 after the first pass, including
        // rooms raised by spreading.
        for(var i = 0; i < rooms.length; ++ i)
        {
	        if(((Room)rooms[i]).active && ((Room)rooms[i]).elevation == 1)
                candidates.Push(i);
        }
        
        // Up to elevateOne + elevateTwo of those rooms rise to level 2, again without repeats.
        for(var i = 0; i < countTwo && i < candidates.length; ++ i)
        {
            var rnd = Utils.randomInt(0, candidates.length-1);
            elevateRoom((Room)rooms[(int)candidates[rnd]], new ElevateData(minX, minZ, roomsIDMap, typesIDMap, 2));
				
				
			candidates.RemoveAt(rnd);
        }
        
        time_elevating = Time.realtimeSinceStartup - lastTime;
        
		// piso
		float unitWidth = 10;
		// Each grid cell is 10 by 10 world units, and each elevation level lifts geometry 5 units,
		// so level 2 sits at y = 10.
		float unitHeight = 10;
		int elevationFactor = 5;
        
        // Indexed by side mask minus 1, so masks 1 to 15 select the fifteen floor shapes and
        // rotations. The last two entries, indices 15 and 16, are the ramp prefabs chosen by
        // tileSetOrder[14 + level] for levels 1 and 2.
        var tileSetOrder = new TileType[] {
        	new TileType(TileID.TILE_FLOOR_END,         180), // derecha/arriba/izquierda                                 //0
        	new TileType(TileID.TILE_FLOOR_END,         270),  // abajo/derecha/arriba
        	new TileType(TileID.TILE_FLOOR_L,           270),  // arriba/derecha
        	new TileType(TileID.TILE_FLOOR_END,         0),  // arriba/izquierda/abajo           
        	new TileType(TileID.TILE_FLOOR_STRAIGHT,    0),  // izquierda/derecha                
        	new TileType(TileID.TILE_FLOOR_L,           0),  // arriba/izquierda              
        	new TileType(TileID.TILE_FLOOR_T,           270),  // izquierda/arriba/derecha
        	new TileType(TileID.TILE_FLOOR_END,         90),  // izquierda/abajo/derecha     
        	new TileType(TileID.TILE_FLOOR_L,           180),  // abajo/izquierda      
        	new TileType(TileID.TILE_FLOOR_STRAIGHT,    90),  // arriba/abajo  
        	new TileType(TileID.TILE_FLOOR_T,           180),  // derecha/arriba/abajo
        	new TileType(TileID.TILE_FLOOR_L,           90),  // derecha/abajo
        	new TileType(TileID.TILE_FLOOR_T,           90),  // izquierda/derecha/abajo
        	new TileType(TileID.TILE_FLOOR_T,           0),  // izquierda/arriba/abajo
        	new TileType(TileID.TILE_FLOOR_X,           0),   // izquierda/arriba/derecha/abajo  
        	new TileType(5,           0),   // izquierda/arriba/derecha/abajo - con rampa subiendo, // vista de abajo
        	new TileType(6,           0),   // izquierda/arriba/derecha/abajo - con rampa subiendo, // vista de arriba  
        };
        
		
		// construccion del piso
		for(var i = 0; i < width; ++ i)
		{
			// One tile per non-empty cell. i and j are grid indices, so the world cell is (i +
			// minX, j + minZ).
			for(var j = 0; j < height; ++ j)
			{
				var state = (int)((Array)roomsIDMap[i])[j];
				var tileSetIndex = (int)((Array)rotsIDMap[i])[j];
				// An unset (-1) or out-of-range tileset index falls back to tileset 0.
				var tileSetPos = tileSetIndex >= 0 && tileSetIndex < mapSet.tileset.Length ? tileSetIndex : 0;
				var myTileSet = mapSet.tileset[tileSetPos].tiles;

				// Mask 0 means no corridor or door opening in this cell, so nothing is built.
				if(state != 0) // el tiem no es vacio, dibujemoslo
				{
					var cLocalType = tileSetOrder[state - 1];
					// cRot is the cell's elevation level, not an angle; cRotate is the tile's yaw.
					var cRot       = (int)((Array)typesIDMap[i])[j];
					var cType      = cLocalType.id;
					var cRotate    = cLocalType.rot;
					
					GameObject tile = null;


					// Only raised straight pieces can become ramps. The two cells along the
					// corridor's axis are compared with this cell's level.
					if(cRot != 0 && cLocalType.id == TileID.TILE_FLOOR_STRAIGHT)
					{
						var locPosX1 = (i + minX);
						var locPosZ1 = (j + minZ);
						
						var locPosX2 = (i + minX);
						var locPosZ2 = (j + minZ);
						
						var locPosX1B = i;
						var locPosZ1B = j;
						
						var locPosX2B = i;
						var locPosZ2B = j;
						
						
						// A straight piece with a nonzero yaw is checked against x ± 1, the other
						// straight piece against z ± 1. The B variables hold the same neighbors in
						// grid indices.
						if(cRotate != 0)
						{
							locPosX1 += 1;
							locPosX2 -= 1;
							
							locPosX1B += 1;
							locPosX2B -= 1;
						}
						else
						{
							locPosZ1 += 1;
							locPosZ2 -= 1;
							
							locPosZ1B += 1;
							locPosZ2B -= 1;
						}
						
						Room RT = areasMap.getRoomAt((i + minX), (j + minZ));
						if(RT != null)
						{

							Room R1 = areasMap.getRoomAt(locPosX1, locPosZ1);
							Room R2 = areasMap.getRoomAt(locPosX2, locPosZ2);
							var elevationChanged = false;
							int elevation;
							
							// The minus-side neighbor is checked first, and its level includes any
							// ramp offset already stored for it.
							if(!elevationChanged && R2 != null) // si hay puerta
							{
								elevation = R2.elevation + (int)((Array)elevationsIDMap[locPosX2B])[locPosZ2B];
								
								// Differing levels turn this cell into a ramp. When this cell is
								// lower than the neighbor the tile turns 180°.
								if(RT.elevation != elevation)
								{
									if(RT.elevation > elevation)
									{
										((Array)elevationsIDMap[i])[j] = 0;
									}
									else
									{
										cRotate = cRotate + 180;
										((Array)elevationsIDMap[i])[j] = 0;
									}
									
									elevationChanged = true;
									// Picks the ramp prefab for this level, 15 for level 1 and 16
									// for level 2, and writes the level back to typesIDMap and the
									// cell's Room.
									cType = tileSetOrder[14 + cRot].id;
									((Array)typesIDMap[i])[j] = cRot;
									
									RT.elevation = cRot;
								}
							}

							// Checked only when the minus side caused no ramp. Its results mirror
							// the minus side: a higher cell turns 180° and stores offset -1, a
							// lower cell keeps its yaw and climbs one level.
							if(!elevationChanged && R1 != null) // si hay puerta
							{
								elevation = R1.elevation + (int)((Array)elevationsIDMap[locPosX1B])[locPosZ1B];
								
								if(RT.elevation != elevation)
								{
									if(RT.elevation > elevation)
									{
										cRotate = cRotate + 180;
										((Array)elevationsIDMap[i])[j] = -1;
									}
									else
									{
										((Array)elevationsIDMap[i])[j] = 0;
										// The raised level then selects the ramp piece. Example: a
										// level-1 cell next to a level-2 room becomes ramp index
										// 16.
										cRot++;
									}
									
									elevationChanged = true;
									cType = tileSetOrder[14 + cRot].id;
									((Array)typesIDMap[i])[j] = cRot;
									
									RT.elevation = cRot;
								}
							}
						}
					}
					
					GameObject child = null;

					// base
					tile = new GameObject();
					// Empty holder for the cell's pieces. It is recorded in objects so
					// destroyObjects removes it.
					tile.name = "corridor_";
					objects.Push(tile);
					
                    
                    // IDs below 5 are built from the tileset primitive's child list for this
                    // level. Ramp IDs 5 and 6 are instantiated as whole prefabs instead.
                    if(cType < 5) // construir la primitiva
                    {
						Array childs = myTileSet[cType].getChilds(cRot);
						
						var childCount = 0;
						foreach (GameObject childD in childs)
						{
                            childCount++;
                            
                            // elevation elements
							child = (GameObject)Instantiate(childD);
							var childAngles = child.transform.eulerAngles;
							// Every child gets a pitch of 270°.
							childAngles.x = 270;
							child.transform.eulerAngles = childAngles;
							
							// Unity names instances "<prefab>(Clone)", so this catches floor
							// pieces, whose wall_col children go to the camera collider layer.
							if(child.name == "floor(Clone)")
							    setCameraColliderLayer(child);
							    
							// Only the last child of the list is lifted to the cell's height.
							// Example: level 2 sets y = 2 × 5 = 10.
							if(childCount == childs.length)
							{
							    var childPosition = child.transform.position;
							    childPosition.y = cRot * elevationFactor;
							    child.transform.position = childPosition;
							}
							
							child.transform.parent = tile.transform;
						}
                    }
                    else
                    {
						child = (GameObject)Instantiate(myTileSet[cType].gameObject);
  						child.transform.parent = tile.transform;
						child.transform.localPosition = Vector3.zero;
                    }
					
					objects.Push(tile);
	
					// Centers the tile in its cell. Example: minX -1 and i 0 give x = (-1 + 0 +
					// 0.5) × 10 = -5.
					tile.transform.parent = goCorridors.transform;
					var tilePosition = tile.transform.position;
					tilePosition.x = (minX + i + 0.5f) * unitWidth;
					tilePosition.z = (minZ + j + 0.5f) * unitHeight;
					tile.transform.position = tilePosition;
					var tileRotation = tile.transform.rotation;
					var tileAngles = tileRotation.eulerAngles;
					tileAngles.y = cRotate;
					tileRotation.eulerAngles = tileAngles;
					tile.transform.rotation = tileRotation;

                    
					// configurar en base al mapa
					var corridorRoomInfo = areasMap.getRoomAt(minX + i, minZ + j);
					if(corridorRoomInfo != null)
					{
						corridorRoomInfo.prefabId = cType;
                        corridorRoomInfo.tilesetId = tileSetPos;
					}
                    
					
					// Props come from the tileset piece and are placed at the cell's height.
					if(useProps)
					{
						Props props = (Props)myTileSet[cType].GetComponent(typeof(Props));
						if(props)
						{
							GameObject decor = props.decorate(cRot * elevationFactor, corridorRoomInfo);
							if(decor)
							{
								decor.transform.parent = tile.transform;
								decor.transform.localPosition = new Vector3(0.0f, cRot * elevationFactor, 0.0f);
								
								// Adds the tile's yaw onto the decoration's world yaw after
								// parenting.
								var decorRot = decor.transform.rotation.eulerAngles.y + decor.transform.parent.rotation.eulerAngles.y;
								var decorRotation = decor.transform.rotation;
								var decorAngles = decorRotation.eulerAngles;
								decorAngles.y = decorRot;
								decorRotation.eulerAngles = decorAngles;
								decor.transform.rotation = decorRotation;
							}
						}
					}
				}
			}
		}
		

		
		// One holder per active room. Its pieces come from the room's getChilds for the map set
		// and are created at the generator's pose.
		foreach (Room room in rooms)
		{
			if(room.active)
			{
				// base
				GameObject tile = new GameObject();
				tile.name = "room_" + room.countId;
				
				Array childs = room.getChilds(mapSet);
				
				var childCount = 0;
				foreach (GameObject childD in childs)
				{
                    childCount++;
                    
                    // elevation elements
					GameObject g = (GameObject)Instantiate(childD, this.transform.position, this.transform.rotation);
					if(g.name == "floor(Clone)")
					    setCameraColliderLayer(g);
                    
					var gAngles = g.transform.eulerAngles;
					gAngles.x = 270;
					g.transform.eulerAngles = gAngles;
					// As with corridor tiles, only the final child is lifted by elevation × 5.
					if(childCount == childs.length)
					{
						var gPosition = g.transform.position;
						gPosition.y = room.elevation * elevationFactor;
						g.transform.position = gPosition;
					}
					
					g.transform.parent = tile.transform;
				}
				
				objects.Push(tile);


				// Rooms are placed by their center. Example: x 4 and width 3 give (4 + 1.5) × 10 =
				// 55.
				var tilePosition = tile.transform.position;
				tilePosition.x = (room.x + room.width / 2.0f) * unitWidth;
				tilePosition.z = (room.z + room.height / 2.0f) * unitHeight;
				tile.transform.position = tilePosition;
				var tileRotation = tile.transform.rotation;
				var tileAngles = tileRotation.eulerAngles;
				tileAngles.y = room.rot;
				tileRotation.eulerAngles = tileAngles;
				tile.transform.rotation = tileRotation;
				tile.transform.parent = goRooms.transform;
				

				// Difficulty marker over the room's center, parented to the Difficulty object so
				// Update can toggle it.
				var spawnColor = (GameObject)Instantiate(mapSet.diffNumber, this.transform.position, this.transform.rotation);
                objects.Push(spawnColor);

				var colorPosition = spawnColor.transform.position;
				colorPosition.x = (room.x + room.width / 2.0f) * unitWidth;
				colorPosition.z = (room.z + room.height / 2.0f) * unitHeight;
                // Example heights: level 0 gives y = -10, level 1 gives -5, level 2 gives 0.
                colorPosition.y = (2 - room.elevation) * -elevationFactor;
				spawnColor.transform.position = colorPosition;
				spawnColor.transform.parent = goDiffs.transform;
				
				// Every child text shows the difficulty, with a "+" in front for main rooms.
				foreach (Transform childColor in spawnColor.transform)
				{
					
                	TextMesh text = (TextMesh)childColor.GetComponent(typeof(TextMesh));
                    text.text = (room.isMain ? "+" : "") + room.difficulty;
				}
				
				if(useProps)
				{
					// Props come from the room prefab chosen by room.id and sit at the room's
					// elevation with the room's yaw.
					Props props = (Props)mapSet.rooms[room.id].room.GetComponent(typeof(Props));
					if(props)
					{
						GameObject decor = props.decorate(room.elevation * elevationFactor, room);
						if(decor)
						{
							decor.transform.parent = tile.transform;
							decor.transform.localPosition = new Vector3(0.0f, room.elevation * elevationFactor, 0.0f);
							
							var tileRot = new Vector3(0.0f, room.rot, 0.0f);
							var decorRot = decor.transform.rotation;
							
							decorRot.eulerAngles = tileRot;
							decor.transform.rotation = decorRot;
						}
					}
				}
			}
		}



		
		
		// Optional background prefab, parented to the generator.
		if(mapSet.background)
		{
			var bg = (GameObject)Instantiate(mapSet.background, this.transform.position, this.transform.rotation);
			bg.transform.parent = this.gameObject.transform;
		}
	}

	/// <summary>
	/// Returns pathfinding records for the placed layout. It clears every visit flag, sizes an
	/// array from the counted rooms and corridor cells, and fills it by a depth-first walk from
	/// rooms[0].
	/// </summary>
	public virtual PF_RoomInfo[] PF_getRoomsInfo ()
	{
		var counter = 0;
		Room tmpRoom;
		Room firstRoom = null;

		PF_InfoConunter infoCounter = new PF_InfoConunter();
		infoCounter.count = 0;
		
		for(var i = 0; i < rooms.length; ++i)
		{
			tmpRoom = rooms[i] as Room;
			tmpRoom.pathfindingFlag = false;
			if(firstRoom == null)
				firstRoom = tmpRoom;
			// Counted when active or a corridor. Rooms the walk cannot reach leave null slots at
			// the end of the array.
			if(tmpRoom.active || tmpRoom.corridor)
				counter++;
		}

		for(var i = 0; i < corridors.length; ++i)
		{
			tmpRoom = corridors[i] as Room;
			tmpRoom.pathfindingFlag = false;
			if(tmpRoom.active || tmpRoom.corridor)
				counter++;
		}

		PF_RoomInfo[] returnData = new PF_RoomInfo[counter];

		// The counter object is shared by every recursive call, so each visited room takes the
		// next free slot.
		PF_addRoomInfo(firstRoom, returnData, infoCounter);

		return returnData;
	}

	// fantastico para pathfinding y otros
	public virtual void PF_addRoomInfo (Room room, PF_RoomInfo[] data, PF_InfoConunter counter)
	{
		// The visit flag keeps each room to a single record. A room reached again is still added
		// to the caller's adjacent list.
		if(room.pathfindingFlag == false)
		{
			room.pathfindingFlag = true;
	
			// agregar la habitacion
			PF_RoomInfo callRoom = new PF_RoomInfo();
			callRoom.room = room;
			callRoom.adjacentRooms = new Array();
			
			data[counter.count++] = callRoom;
	
			int counterX;
			int counterZ;
			
			
			Room corridorRoom;
	
			if(room.corridor)
			{
				// Corridor cells look at all four neighbors, using the side order left, right,
				// bottom, top.
				for(var i = 1; i <= 8; i <<=1)
				{
					counterX = room.x;
					counterZ = room.z;
					
					if(i == Door.SIDE_LEFT)
						counterX -=1;
					else if(i == Door.SIDE_RIGHT)
						counterX +=1;
					else if(i == Door.SIDE_BOTTOM)
						counterZ -=1;
					else
						counterZ +=1;
						
					// Any placed room or corridor at the neighbor cell is linked and then walked.
					// Recursion depth grows with path length.
					corridorRoom = areasMap.getRoomAt(counterX, counterZ);
					
					if(corridorRoom != null)
					{
						callRoom.adjacentRooms.Push(corridorRoom);
						PF_addRoomInfo(corridorRoom, data, counter);
					}
				}
			}
			else
			{
				// Non-corridor rooms look only at the cell just outside each door.
				foreach (Door entrance in room.doors)
				{
					counterX = room.x + entrance.x;
					counterZ = room.z + entrance.z;
					
					if(entrance.side == Door.SIDE_LEFT)
						counterX -=1;
					else if(entrance.side == Door.SIDE_RIGHT)
						counterX +=1;
					else if(entrance.side == Door.SIDE_BOTTOM)
						counterZ -=1;
					else
						counterZ +=1;
						
					corridorRoom = areasMap.getRoomAt(counterX, counterZ);
					
					if(corridorRoom != null)
					{
						callRoom.adjacentRooms.Push(corridorRoom);
						PF_addRoomInfo(corridorRoom, data, counter);
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves every direct child named wall_col of the given object to the CameraCollider layer. The
	/// layer index is looked up once and cached in the static field.
	/// </summary>
	private void setCameraColliderLayer(GameObject g)
	{
	    if(cameraColliderLayer == -1)
	        cameraColliderLayer = LayerMask.NameToLayer("CameraCollider");

        foreach (Transform child in g.transform)
        {
            if(child.gameObject.name == "wall_col")
            {
                child.gameObject.layer = cameraColliderLayer;
            }
        }
	}

	/// <summary>
	/// Raises a room or corridor cell to eData.elevation and spreads the level to neighbors. A room
	/// takes the level and passes it unchanged through each door. A straight corridor takes the
	/// level but passes one less, so a chain of straights steps down to 0 and stops. Example for
	/// level 2: the room and its bends get 2, the first straight gets 2 and passes 1, the next
	/// straight gets 1 and passes 0, and spreading ends.
	/// </summary>
	public virtual bool elevateRoom (Room room, ElevateData eData)
	{
        int cX;
        int cZ;
        
        Room elevRoom = null;
		
		if(room.corridor)
		{
		    // Corridor cells are read through the grids, offset by eData.left and eData.bottom.
		    var type = (int)((Array)eData.mapCorridor[room.x - eData.left])[room.z - eData.bottom];
		
		    // Stops when the grid already holds this level or higher (by absolute value), which
		    // also ends cycles.
		    if(Mathf.Abs((int)((Array)eData.mapElevation[room.x - eData.left])[room.z - eData.bottom]) >= eData.elevation)
		        return true;
		    else
		    {
		        room.elevation = eData.elevation;
		        ((Array)eData.mapElevation[room.x - eData.left])[room.z - eData.bottom] = eData.elevation;
		    }
      
		    ElevateData elevData = eData;
		    
		    // A straight piece, either left and right or bottom and top, gets a copy of the data
		    // with the level lowered by one, so the original ElevateData object is left unchanged.
		    if(type == (Door.SIDE_LEFT | Door.SIDE_RIGHT) || type == (Door.SIDE_BOTTOM | Door.SIDE_TOP) )
		    {
                room.elevation = elevData.elevation;
		        ((Array)elevData.mapElevation[room.x - eData.left])[room.z - eData.bottom] = elevData.elevation;
		        
		        elevData = new ElevateData(elevData);
		        elevData.elevation = elevData.elevation - 1;
		    }
		    
            // At level 0 nothing more is spread.
            if(elevData.elevation != 0)
            {
			    for (int i = 1; i <= 8; i <<= 1)
			    {
				    int tmp = type & i;
				    if (tmp != 0)
				    {
					    cX = room.x;
					    cZ = room.z;
					
					    if (tmp == Door.SIDE_LEFT)		cX-= 1;
					    else if (tmp == Door.SIDE_RIGHT)	cX+= 1;
					    else if (tmp == Door.SIDE_BOTTOM)	cZ-= 1;
					    else if (tmp == Door.SIDE_TOP)	cZ+= 1;
					
					    elevRoom = areasMap.getRoomAt(cX, cZ);
					
					    // With no room there, or the cell itself, only the grid cell is marked and
					    // a debug line is printed.
					    if(elevRoom == null || elevRoom == room)
					    {
						    ((Array)elevData.mapElevation[cX - eData.left])[cZ - eData.bottom] = elevData.elevation;
						    if(elevRoom == null)
						        Utils.print("El loco tiro algo... NULL");
                            else
						        Utils.print("El loco tiro algo... |" + elevRoom + "| [" + cX + ", " + cZ + "] - [" + elevRoom.x + ", " + elevRoom.z + "]");
					    }
					    else if(!elevateRoom(elevRoom, elevData)) return false;
				    }
			    }
			}
		}
		else
		{
		    // Rooms already at this level or higher end the spread, which keeps revisits from
		    // looping.
		    if(room.elevation >= eData.elevation)
		        return true;
		    else
		    {
		        room.elevation = eData.elevation;
		        
			    foreach (Door door in room.doors)
			    {
				    cX = room.x + door.x;
				    cZ = room.z + door.z;
				
				    if (door.side == Door.SIDE_LEFT)	cX-= 1;
				    else if (door.side == Door.SIDE_RIGHT)	cX+= 1;
				    else if (door.side == Door.SIDE_BOTTOM)	cZ-= 1;
				    else if (door.side == Door.SIDE_TOP)	cZ+= 1;
				
				    elevRoom = areasMap.getRoomAt(cX, cZ);
				
				    if(elevRoom == null || elevRoom == room)
					    ((Array)eData.mapElevation[cX - eData.left])[cZ - eData.bottom] = eData.elevation;
				    else if(!elevateRoom(elevRoom, eData)) return false;
			    }
		    }
		}

		return true;
	}
	
	/// <summary>
	/// Distributes enemies and containers by difficulty and then spawns them. Rooms are bucketed
	/// per difficulty set, random rooms from each bucket take prefabs until the set's count is met
	/// or the bucket empties, and finally every room spawns what it was given.
	/// </summary>
	public virtual void createCriatures ()
	{
		MapSetPrefab mapSet = (MapSetPrefab)this.GetComponent(typeof(MapSetPrefab));
		
	    var setsProgress = new Array(mapSet.difficultySets.Length); 
	    for(var i = 0; i < setsProgress.length; ++ i)
	        setsProgress[i] = new Array();
	    
	    var unoffsProgress = new Array(mapSet.containerSets.Length); 
	    for(var i = 0; i < unoffsProgress.length; ++ i)
	        unoffsProgress[i] = new Array();
	    
		var roomsSets = 0;
		// enemys
		Room r = null;
		foreach (Room room in rooms)
		{
			r = room;
			
			// roomsSets grows only for rooms that pass the area and range tests, so the first such
			// room in rooms order never enters an enemy bucket.
			if(r.maxArea != 0 && (r.difficulty >= 0 && r.difficulty < setsProgress.length) && (roomsSets++) != 0)
			    ((Array)setsProgress[r.difficulty]).Push(r);
		    
		    // Containers use their own area field and buckets, and no room is skipped there.
		    if(r.maxAreaContainer != 0 && (r.difficulty >= 0 && r.difficulty < unoffsProgress.length))
		        ((Array)unoffsProgress[r.difficulty]).Push(r);
		}
		
		// Ids start at 1 and are shared by enemies and containers, which keeps them positive for
		// isEntityDead.
		int id = 1;
        for(var x = 0; x < mapSet.difficultySets.Length; ++ x)
        {
        	DifficultySet diffSet = mapSet.difficultySets[x];

		    for(var y = 0; y < diffSet.enemiesCount && ((Array)setsProgress[x]).length != 0; ++ y)
		    {
			    var rndRoom = Utils.randomInt(0, ((Array)setsProgress[x]).length-1);
			    r = (Room)((Array)setsProgress[x])[rndRoom];
			
			    // A result below 1 drops the room from the bucket. The loop still advances y, so
			    // that attempt counts toward enemiesCount.
			    if((r.addEnemyPrefab(mapSet.giveMeEnemy(x), id++) < 1))
				    ((Array)setsProgress[x]).RemoveAt(rndRoom);
		    }
        }
        
        for(var x = 0; x < mapSet.containerSets.Length && x < unoffsProgress.length; ++ x)
        {
        	ContainersSet coSet = mapSet.containerSets[x];
		    
		    for(var y = 0; y < coSet.containersCount && ((Array)unoffsProgress[x]).length != 0; ++ y)
		    {
			    var rndRoom = Utils.randomInt(0, ((Array)unoffsProgress[x]).length-1);
			    r = (Room)((Array)unoffsProgress[x])[rndRoom];
			
			    if((r.addContainerPrefab(mapSet.giveMeContainer(x), id++) < 1))
				    ((Array)unoffsProgress[x]).RemoveAt(rndRoom);
		    }
        }
		
		// Instantiation happens here, after every room has received its prefabs.
		foreach (Room room in rooms)
		{
			r = room;
			
			r.spawnEnemies();
			r.spawnContainers();
		}
	}
	
	/// <summary>
	/// Lays out the dungeon: retries the main tree until it is complete, adds the side branches,
	/// then raises the difficulty of every leaf room by one level.
	/// </summary>
	public virtual void generateMap ()
	{
		mainRoomsList = new Array();
		
		int counter = 0;
		
		// generateMainRooms can attach fewer rooms than requested when insertion or pathfinding
		// fails, so the whole main tree is rebuilt until the count matches exactly.
		while(mainRoomsList.length != roomsMainCount)
		{
			mainRoomsList.Clear();
			// Static room and corridor counters restart with each attempt.
			Room.COUNT_ROOMS = 0;
			Room.COUNT_CORRIDORS = 0;
			
			generateMainRooms();
			counter++;
		}
		
		Utils.print("Main rooms tries: " + counter);
		
		generateAdditionalRooms();
		
        MapSetPrefab mapSet = (MapSetPrefab)this.GetComponent(typeof(MapSetPrefab));
        
		// Leaves are set in generateAdditionalRooms. Each one rises one level, capped at the last
		// difficulty set.
		foreach (Room room in rooms)
		{
		    if(room.isLeaf)
		    {
		        Room rom = room;
		        
    		    if(rom.difficulty < mapSet.difficultySets.Length - 1)
    		        rom.setDifficulty(rom.difficulty+1);
		    }
		}
	}

	/// <summary>
	/// Creates all room objects from weighted prefab picks, then grows the main tree from rooms[0].
	/// It pops a room, links one of its unset doors to the next candidate placed by insertRoom, and
	/// lays a corridor with Path. A popped room gets at most one attempt, so failures leave the
	/// tree short and generateMap retries.
	/// </summary>
	public virtual void generateMainRooms ()
	{
		MapSetPrefab mapSet = (MapSetPrefab)this.GetComponent(typeof(MapSetPrefab));
		int count = 0;
		// The sum of all prefab chances is the range of the weighted roll.
		foreach (RoomPrefabInfo it in mapSet.rooms)
			count += it.chance;
			
		// Rooms are created for main and additional slots alike. Only slots below roomsMainCount
		// enter canInsert here.
		rooms = new Array(roomsMainCount + roomsAdditionalCount);

		for (int i = 0; i < rooms.length; i++)
		{
            int chance;
            
            if(i == 0 && firstRoomId > 0)
            {
                chance = firstRoomId - 1;
            }
            else if(i == roomsMainCount - 1 && lastRoomId > 0)
            {
                chance = lastRoomId - 1;
            }
            else
            {
    			// Weighted pick. Example with chances 3, 1, 2 (total 6): a roll of 5 walks the
    			// running sums 3, 4, 6 and stops at index 3, then steps back to prefab 2; a roll
    			// of 1 ends on prefab 0.
    			int rnd = Utils.randomInt(1, count);
    			
    			int actualCount = 0;
    			chance = 0;
    			while(chance < mapSet.rooms.Length && rnd > actualCount)
    			{
    				
    				RoomPrefabInfo pr = mapSet.rooms[chance];
    				
    				actualCount += pr.chance;
    				
                    ++chance;
    			}
    			
    			if(chance != 0)
    				chance--;
            }

			
			RoomPrefabInfo room = mapSet.rooms[chance];
			RoomPrefab rpfab = (RoomPrefab)room.room.GetComponent(typeof(RoomPrefab));
			
			rooms[i] = new Room(chance, rpfab);
		}
		
		Array roomsLeft = new Array();
		Array canInsert = new Array();
		
		corridors = new Array ();
		
		checkList = new Array();
		
		int distanceMax = 5;
		// Room space for the AreasMap. Example: 15 rooms with corridorMaxSize 3 give 15 × (3 + 5)
		// × 2 = 240.
		int mapSize = (roomsMainCount + roomsAdditionalCount) * (corridorMaxSize + distanceMax) * 2;
		
		areasMap = new AreasMap(mapSize, mapSize, distanceMax + 2, distanceMax + 2);
		
		((Room)rooms[0]).state = Room.STATE_SET;
		// rooms[0] is the root: set, active, placed at its constructed position, and the first
		// entry of mainRoomsList.
		roomsLeft.Push(rooms[0]);
		((Room)rooms[0]).active = true;
		checkList.Push(rooms[0]);
		areasMap.Push((Room)rooms[0]);

	    mainRoomsList.Push(rooms[0]);

		
		for(int n = 1; n < roomsMainCount; ++n)
		{
			canInsert.push(rooms[n]);
		}
		

		
		// roomsLeft is used as a stack, so the tree grows from the most recently attached room
		// first.
		while(roomsLeft.length != 0)
		{
			Room room = roomsLeft.Pop() as Room;
			
			room.active = true;
			
			int done = 0;

			// done ends the door scan after the first candidate is taken, whether or not its
			// placement works.
			for(int i = 0; i < room.doors.length && done == 0; ++i)
			{
				Door door = room.doors[i] as Door;
				
				int dir = (int)tendency;
				
	            // The last unset door with a side in tendency replaces door i, so a matching door
	            // is always preferred.
	            foreach (Door secondDoor in room.doors)
	                if(secondDoor.state == Door.STATE_UNSET && (secondDoor.side & dir) != 0)
                    {
                        door = secondDoor;
                    }
				
				if(door.state == Door.STATE_UNSET)
				{
					Room room2 = null;
					
					
					bool createDoor = false;
					int turnPerc = Utils.randomInt(1, 100);
					
					// Takes the first candidate that has more than one door. A one-door candidate
					// is replaced by later ones only while the current room has more doors than
					// it.
					int rndCount = 0;
					for(int n = 0; n < canInsert.length; ++n)
					{
		                if(room2 == null || room.doors.length > room2.doors.length)
		                {
		                    rndCount = n;
							room2 = (Room)canInsert[n];
							if(room2.doors.length > 1)
							    break;
		                }
					}
					
					if(room2 != null)
					{
						done ++;
						
						// room2's door on the facing side is the one to connect.
						Door door2 = room2.findDoor(Door.rotate(door.side, 180), !createDoor);
						
						int rndPosX = 0;
						int rndPosZ = 0;
	
						var turnPercent = Utils.randomInt(1, 100);
						var turnPercent2 = Utils.randomInt(1, 100);
						var distance = turnPercent >= corridorPercentage ? 0 : Utils.randomInt(corridorMinSize, corridorMaxSize);
						var distance2 = turnPercent2 >= corridorPercentage ? 0 : Utils.randomInt(corridorMinSize, corridorMaxSize);
						distance = 0;
						distance2 = 0;
						
						
						
                        // Top door: room2 sits directly above with the two doors aligned on x.
                        // Example: room at (4,2) with door x 1 and door2 x 0 gives x = 5 and z = 2
                        // + door.z + 1.
                        if(door.side == Door.SIDE_TOP)
						{
						    rndPosX = room.x + (door.x - door2.x) + (distance2 <= 1 ? 0 : ((dir & Door.SIDE_RIGHT) == 0 ? ((dir & Door.SIDE_LEFT) == 0 ? 0 : -1) : 1) * distance);
						    
						    rndPosZ = room.z + door.z + 1 + distance2;
						    
						    // Keeps only the sideways tendency bits and adds the growth side,
						    // which is what insertRoom may push room2 along.
						    dir = dir & (Door.SIDE_RIGHT | Door.SIDE_LEFT) | Door.SIDE_TOP;
						}
						else if(door.side == Door.SIDE_LEFT)
						{
							rndPosX = room.x - room2.width - distance;
							rndPosZ = room.z + (door.z - door2.z) + (distance <= 1 ? 0 : ((dir & Door.SIDE_TOP) == 0 ? ((dir & Door.SIDE_BOTTOM) == 0 ? 0 : -1) : 1) * distance2);
							dir = dir & (Door.SIDE_TOP | Door.SIDE_BOTTOM) | Door.SIDE_LEFT;
						}
						else if(door.side == Door.SIDE_BOTTOM)
						{
						    rndPosX = room.x + (door.x - door2.x) + (distance2 <= 1 ? 0 : ((dir & Door.SIDE_RIGHT) == 0 ? ((dir & Door.SIDE_LEFT) == 0 ? 0 : -1) : 1) * distance);
							rndPosZ = room.z - room2.height - distance2;
							dir = dir & (Door.SIDE_RIGHT | Door.SIDE_LEFT) | Door.SIDE_BOTTOM;
						}
						else if(door.side == Door.SIDE_RIGHT)
						{
							rndPosX = room.x + room.width + distance;
							rndPosZ = room.z + (door.z - door2.z) + (distance <= 1 ? 0 : ((dir & Door.SIDE_TOP) == 0 ? ((dir & Door.SIDE_BOTTOM) == 0 ? 0 : -1) : 1) * distance2);
							dir = dir & (Door.SIDE_TOP | Door.SIDE_BOTTOM) | Door.SIDE_RIGHT;
						}
						
						// Both doors are marked linked before insertRoom runs, so its door pairing
						// cannot take them for other neighbors.
						door.state = Door.STATE_LINKED;
						door2.state = Door.STATE_LINKED;
						
						var lastTime = Time.realtimeSinceStartup;
						
						if(insertRoom(room2, rndPosX, rndPosZ, dir, 0))
						{
							time_inserting += Time.realtimeSinceStartup - lastTime;
							
							// Routes a corridor between the two doors through the AreasMap. Each
							// route node becomes a one-cell corridor room.
							Path path = new Path(door, door2, areasMap);
							
							lastTime = Time.realtimeSinceStartup;
							if(path.createPath())
							{
								time_pathFinding += Time.realtimeSinceStartup - lastTime;
								int extraDirData = 0;
								
								// Each node opens toward its parent node and back toward the
								// previous node through extraDirData, so consecutive cells
								// connect.
								foreach (CellInfo node in path.pathList)
								{
									int direction = 0;
									
									if(node.parentCI != null)
									{
										if(node.parentCI.x > node.x)
											direction = Door.SIDE_RIGHT;
										else if(node.parentCI.x < node.x)
											direction = Door.SIDE_LEFT;
										else if(node.parentCI.z > node.z)
											direction = Door.SIDE_TOP;
										else
											direction = Door.SIDE_BOTTOM;
									}
									
									var checkX = (node.x + path.x);
									var checkZ = (node.z + path.z);
									
									// Nodes on either door's own cell are skipped, since those
									// cells belong to the rooms.
									if(checkX != door2.x + door2.room.x || checkZ != door2.z + door2.room.z)
                                        if(checkX != door.x + door.room.x || checkZ != door.z + door.room.z)
	                                    {
	    									Room nw = new Room(checkX, checkZ, 1, 1, true, direction | extraDirData);
	    									// The next cell also opens on this move's side rotated
	    									// by 180°. Example: a move marked right makes the next
	    									// cell open on the rotated side.
	    									extraDirData = Door.rotate(direction, 180);
	    									
	    									corridors.Push(nw);
	    									checkList.Push(nw);
											areasMap.Push(nw);
										    nw.state = Room.STATE_SET;
	                                    }
								}
								
								if(createDoor)
									corridors.Push(room2);
								else
									canInsert.RemoveAt(rndCount);
									
								// The new room is pushed onto the stack and becomes the next room
								// to grow from. It is also indexed and recorded as a main room.
								roomsLeft.Push(room2);
								checkList.Push(room2);
								areasMap.Push(room2);
						        
						        mainRoomsList.Push(room2);
						        
		                        room2.active = true;
		                        room2.state = Room.STATE_SET;

								door.link = door2;
								door2.link = door;
								
								door.state = Door.STATE_LINKED;
								door2.state = Door.STATE_LINKED;
							}
							else
							{
								time_pathFinding += Time.realtimeSinceStartup - lastTime;
							}
						}
						else
						{
							time_inserting += Time.realtimeSinceStartup - lastTime;
							
							// A failed placement closes the door so it is never tried again.
							door.state = Door.STATE_CLOSE;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Assigns difficulties along the main path and then grows side branches from main rooms. Rooms
	/// are queued round-robin, each branch room copies its parent's difficulty, and the newest room
	/// in a branch is flagged as a leaf.
	/// </summary>
	public virtual void generateAdditionalRooms ()
	{
		MapSetPrefab mapSet = (MapSetPrefab)this.GetComponent(typeof(MapSetPrefab));
		
		Array roomsLeft = new Array();
	    Array canInsert = new Array();

        int actualCount = 0;
        
        int diff = 0;
        
        DifficultySet psd;

        // Walks the main rooms in attach order and moves to the next difficulty set once the share
        // of the current set is used up. Example: 10 rooms and shares 30, 40, 30 give 4 rooms at
        // 0, 4 at 1 and 2 at 2.
        if(mapSet.difficultySets.Length > diff)
        {
            psd = mapSet.difficultySets[diff];
        
            var myPercentage = psd.mapPercentage * mainRoomsList.length / 100;

            foreach (object rm in mainRoomsList)
            {
                Room slctRoom = rm as Room;
            
    		    if(actualCount > myPercentage && diff < mapSet.difficultySets.Length-1)
                {
                    psd = mapSet.difficultySets[++diff];
                    myPercentage += psd.mapPercentage * mainRoomsList.length / 100;
                }

			    actualCount++;

                slctRoom.setDifficulty(diff);
                slctRoom.isMain = true;
            
                // The root main room gets no side branches.
                if(actualCount != 1)
                    roomsLeft.Push(slctRoom);
            }
        }

        // Returns after the difficulties are assigned, so a map with no additional rooms still has
        // difficulties.
        if(roomsAdditionalCount == 0)
            return;
        
	    // The most recently attached main room is taken out of the queue, so it grows no branches,
	    // and its difficulty rises by one level.
	    Room firstRoom = roomsLeft.Pop() as Room;
	    
	    if(firstRoom.difficulty < mapSet.difficultySets.Length - 1)
	        firstRoom.setDifficulty(firstRoom.difficulty+1);

		// Candidates here are only the additional slots, from roomsMainCount to the end of rooms.
		for(int n = roomsMainCount; n < rooms.length; ++n)
		{
			canInsert.push(rooms[n]);
		}

		while(roomsLeft.length != 0)
		{
			// Shift makes roomsLeft a queue. Re-pushing the room after each attempt spreads
			// branches evenly across rooms.
			Room room = roomsLeft.Shift() as Room;
			
			int done = 0;
			
			for(int i = 0; i < room.doors.length && done == 0; ++i)
			{
				Door door = room.doors[i] as Door;
				
				// dir starts at 0, so the sideways offset terms below are always 0 and distance
				// only lengthens the gap along the door's axis.
				int dir = 0;
				if(door.state == Door.STATE_UNSET)
				{
					Room room2 = null;
					
					bool createDoor = false;
					int turnPerc = Utils.randomInt(1, 100);
					
					int rndCount = 0;
					for(int n = 0; n < canInsert.length; ++n)
					{
		                if(room2 == null || room.doors.length > room2.doors.length)
		                {
		                    rndCount = n;
							room2 = (Room)canInsert[n];
							
							if(room2.doors.length > 1)
							    break;
		                }
					}
					
					if(room2 != null)
					{
						done ++;
						
						roomsLeft.Push(room);

						
						Door door2 = room2.findDoor(Door.rotate(door.side, 180), !createDoor);
						
						int rndPosX = 0;
						int rndPosZ = 0;
	
						var turnPercent = Utils.randomInt(1, 100);
						var turnPercent2 = Utils.randomInt(1, 100);
						// Each roll below corridorPercentage gives a random gap length between
						// corridorMinSize and corridorMaxSize. Otherwise the gap is 0.
						var distance = turnPercent >= corridorPercentage ? 0 : Utils.randomInt(corridorMinSize, corridorMaxSize);
						var distance2 = turnPercent2 >= corridorPercentage ? 0 : Utils.randomInt(corridorMinSize, corridorMaxSize);
						
						
						
                        // Top door example: room2 is placed distance2 cells above the top door
                        // cell, aligned on x with the door.
                        if(door.side == Door.SIDE_TOP)
						{
						    rndPosX = room.x + (door.x - door2.x) + ((dir & Door.SIDE_RIGHT) == 0 ? ((dir & Door.SIDE_LEFT) == 0 ? 0 : -1) : 1) * distance;
						    
						    rndPosZ = room.z + door.z + 1 + distance2;
						    
						    dir = dir & (Door.SIDE_RIGHT | Door.SIDE_LEFT) | Door.SIDE_TOP;
						}
						else if(door.side == Door.SIDE_LEFT)
						{
							rndPosX = room.x - room2.width - distance;
							rndPosZ = room.z + (door.z - door2.z) + ((dir & Door.SIDE_TOP) == 0 ? ((dir & Door.SIDE_BOTTOM) == 0 ? 0 : -1) : 1) * distance2;
							dir = dir & (Door.SIDE_TOP | Door.SIDE_BOTTOM) | Door.SIDE_LEFT;
						}
						else if(door.side == Door.SIDE_BOTTOM)
						{
						    rndPosX = room.x + (door.x - door2.x) + ((dir & Door.SIDE_RIGHT) == 0 ? ((dir & Door.SIDE_LEFT) == 0 ? 0 : -1) : 1) * distance;
							rndPosZ = room.z - room2.height - distance2;
							dir = dir & (Door.SIDE_RIGHT | Door.SIDE_LEFT) | Door.SIDE_BOTTOM;
						}
						else if(door.side == Door.SIDE_RIGHT)
						{
							rndPosX = room.x + room.width + distance;
							rndPosZ = room.z + (door.z - door2.z) + ((dir & Door.SIDE_TOP) == 0 ? ((dir & Door.SIDE_BOTTOM) == 0 ? 0 : -1) : 1) * distance2;
							dir = dir & (Door.SIDE_TOP | Door.SIDE_BOTTOM) | Door.SIDE_RIGHT;
						}
						
						door.state = Door.STATE_LINKED;
						door2.state = Door.STATE_LINKED;
						
						var lastTime = Time.realtimeSinceStartup;
						
						if(insertRoom(room2, rndPosX, rndPosZ, dir, 0))
						{
							time_inserting += Time.realtimeSinceStartup - lastTime;
							
							Path path = new Path(door, door2, areasMap);
							
							lastTime = Time.realtimeSinceStartup;
							
							if(path.createPath())
							{
								time_pathFinding += Time.realtimeSinceStartup - lastTime;
								int extraDirData = 0;
								
								foreach (CellInfo node in path.pathList)
								{
									int direction = 0;
									
									if(node.parentCI != null)
									{
										if(node.parentCI.x > node.x)
											direction = Door.SIDE_RIGHT;
										else if(node.parentCI.x < node.x)
											direction = Door.SIDE_LEFT;
										else if(node.parentCI.z > node.z)
											direction = Door.SIDE_TOP;
										else
											direction = Door.SIDE_BOTTOM;
									}
									
									var checkX = (node.x + path.x);
									var checkZ = (node.z + path.z);
									
									if(checkX != door2.x + door2.room.x || checkZ != door2.z + door2.room.z)
                                        if((checkX != door.x + door.room.x || checkZ != door.z + door.room.z))
									    {
									        Room nw = new Room(checkX, checkZ, 1, 1, true, direction | extraDirData);
    									    extraDirData = Door.rotate(direction, 180);
    									    corridors.Push(nw);
    									    checkList.Push(nw);

											areasMap.Push(nw);
		                                    nw.state = Room.STATE_SET;
								        }
								}
								
								if(createDoor)
									corridors.Push(room2);
								else
									canInsert.RemoveAt(rndCount);
									
								roomsLeft.Push(room2);
								checkList.Push(room2);
								areasMap.Push(room2);
						        
                                // The new room copies the parent's difficulty and becomes the
                                // branch's leaf, while the parent loses that flag.
                                room2.setDifficulty(room.difficulty);
                                room2.isLeaf = true;
                                room.isLeaf = false;
                        
		                        room2.active = true;
		                        room2.state = Room.STATE_SET;

								door.link = door2;
								door2.link = door;
								
								door.state = Door.STATE_LINKED;
								door2.state = Door.STATE_LINKED;
							}
							else
							{
								time_pathFinding += Time.realtimeSinceStartup - lastTime;
							}
						}
						else
						{
							time_inserting += Time.realtimeSinceStartup - lastTime;
							
							door.state = Door.STATE_CLOSE;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Tries to place room with its corner at (toX, toZ), moving it until nothing set overlaps it
	/// or meets it at a wall with unmatched doors, and recursing with new coordinates and a growing
	/// count. flag lists the sides it may be pushed toward. Where rooms touch with facing doors at
	/// the same coordinate, those doors are linked. It returns true after writing the final
	/// position into room.x and room.z.
	/// </summary>
	public virtual bool insertRoom (Room room, int toX, int toZ, int flag, int count)
	{
	    ++count;
	    // Stops after 181 nested tries and reports failure.
	    if(count > 181)
	        return false;
	    
        var DIR_LEFT    = Door.SIDE_LEFT;
        var DIR_RIGHT   = Door.SIDE_RIGHT;
        var DIR_TOP     = Door.SIDE_TOP;
        var DIR_BOTTOM  = Door.SIDE_BOTTOM;


        int nX;
        int nZ;
        
        int nrT = 0;
        int nrB = 0;

        int rnMove = 0;
        int rnMove2 = 0;
        
        bool cF;
        bool cS;
        
        
		int safeness = 1;
		
		// Queries set rooms in the target rectangle grown by one cell on every side, so touching
		// neighbors are found too. This local rooms hides the field.
		Array rooms = areasMap.getRooms(toX - safeness, toZ - safeness, room.width + (2 * safeness), room.height + (2 * safeness));

        if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
            Debug.Log("[" + (toX - safeness) + ";" + (toZ - safeness) + "|" + (room.width + (2 * safeness)) + ";" + (room.height + (2 * safeness)) + "]:    " + (rooms.length));
		
		foreach (Room rP in rooms)
		{
			cF = false;
			if(rP.state == Room.STATE_SET)
        		{
			        // Offset of the new corner from rP. isPlusX means the new room starts inside
			        // rP's width, isMinusX that it starts to the left but reaches into rP. The Z
			        // tests work the same way.
			        nX = toX - rP.x;
			        nZ = toZ - rP.z;
				
		        	var isPlusX = nX >= 0 && nX < rP.width;
		        	var isMinusX = nX < 0 && -nX < room.width;
		        	var isMinusZ = nZ < 0 && -nZ < room.height;
		        	var isPlusZ = nZ >= 0 && nZ < rP.height;
				
		        	var isHorizontTriggeredMovable = isPlusX || isMinusX;
		        	var isVerticalTriggeredMovable = isMinusZ || isPlusZ;
				
				    Door[] ds1 = null;
				    Door[] ds2 = null;
					
				    // Horizontal escape: just past rP's right edge, or past its left edge.
				    // Example: rP at x 10 with width 4 and toX 12 give nrT = 12 + (4 - 2) = 14. A
				    // blocking flag bit instead jumps 3 cells the other way.
				    if(isPlusX) // el bloque se sale por derecha
			        {
			            if((flag & DIR_LEFT) != 0)
			                nrT = toX - 3;
			            else
			            {
							rnMove2 = DIR_RIGHT;
							
	                        nrT = toX + (rP.width - nX);
			            }
			        }
			        else
				    {
			            if((flag & DIR_RIGHT) != 0)
			                nrT = toX + 3;
			            else
			            {
							rnMove2 = DIR_LEFT;
							
	                        nrT = toX - (room.width + nX);
			            }
				    }
	
			    // Vertical escape is computed the same way, giving nrB.
			    if(isMinusZ)
				{
		            if((flag & DIR_TOP) != 0)
		                nrB = toZ + 3;
		            else
		            {
						rnMove = DIR_BOTTOM;
						
	                    nrB = toZ - (room.height + nZ);
		            }
				}
			    else
			    {
		            if((flag & DIR_BOTTOM) != 0)
		                nrB = toZ - 3;
		            else
		            {
						rnMove = DIR_TOP;
						
		                nrB = toZ + (rP.height - nZ);
		            }
			    }
							
				// A real overlap tries moving sideways, then vertically, then both, and returns
				// the first result.
				if(isHorizontTriggeredMovable && isVerticalTriggeredMovable)
				{
					if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
						Debug.Log("0 [" + toX + ";" + toZ + "|" + room.width + ";" + room.height + "]    >>>>    [" + nrT + ";" + nrB + "]");
					cF = insertRoom(room, nrT, toZ, flag | rnMove2, count);
					if(cF == false)
					{
						cF = insertRoom(room, toX, nrB, flag | rnMove, count);
						if(cF == false)
						    cF = insertRoom(room, nrT, nrB, rnMove | rnMove2, count);
					}
			
                    return cF;
				}
				else if(isVerticalTriggeredMovable)
				{
				    // The new room touches rP's right wall. Blank walls on both sides are allowed;
				    // a door on only one side forces a shift.
				    if(nX == rP.width)
					{
					    if(room.hasDoorSide(DIR_LEFT) != 0 || rP.hasDoorSide(DIR_RIGHT) != 0)
					    {
					        if(room.hasDoorSide(DIR_LEFT) != 0 && rP.hasDoorSide(DIR_RIGHT) != 0)
					        {
						        ds1 = room.findDoors(DIR_LEFT);
								ds2 = rP.findDoors(DIR_RIGHT);
					            
					            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                {
    								Debug.Log("1 [" + toX + ";" + toZ + "|" + room.width + ";" + room.height + "]");
    								Debug.Log("ds1.length=" + ds1.Length + "  -  ds2.length=" + ds2.Length);
                                }
					        
					            cF = false;
					            cS = false;
					            // Doors at the same z are paired. Two unlinked doors are linked, a
					            // pair already linked to each other is accepted, and any other
					            // state fails the pairing.
					            for(var i = 0; i < ds1.Length && !cS; ++i)
						        for(var j = 0; j < ds2.Length && !cS; ++j)
					            {
					                if((toZ + ds1[i].z) == (rP.z + ds2[j].z))
					                {
					                    if(ds1[i].state != Door.STATE_LINKED && ds2[j].state != Door.STATE_LINKED)
					                    {
					                        ds1[i].link = ds2[j];
					                        ds2[j].link = ds1[i];

					                        ds1[i].state = Door.STATE_LINKED;
					                        ds2[j].state = Door.STATE_LINKED;
					                    
					                        cF = true;
					                    }
					                    else if(ds1[i].state == ds2[j].state && ds1[i].link == ds2[j] && ds2[j].link == ds1[i])
					                    {
					                        cF = true;
					                    }
					                    else
					                    {
					                        cF = false;
					                        cS = true;
                                            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                                Debug.Log("[" + i + ";" + j + "] tiro un false... 1");
					                    }
					                }
					            }
				            }
				            
				            // An unpaired wall shifts the room one cell: along z if flag already
				            // holds the pushing side, otherwise one step further right.
				            if(!cF)
				            {
			                    if((flag & DIR_LEFT) != 0)
			                    {
			                        if((flag & DIR_BOTTOM) != 0)
			                            return insertRoom(room, toX, toZ - 1, flag, count);
			                        else
			                            return insertRoom(room, toX, toZ + 1, flag | DIR_TOP, count);
			                    }
			                    else
		                        {
			                        return insertRoom(room, toX + 1, toZ, flag | DIR_RIGHT, count);
		                        }
				            }
					    }
				        else
			        		continue;
					}
					else if(-nX == room.width)
					{
					    // The new room touches rP's left wall. Same rules as for the right wall,
					    // with mirrored sides and shifts.
					    if(room.hasDoorSide(DIR_RIGHT) != 0 || rP.hasDoorSide(DIR_LEFT) != 0)
					    {
					        if(room.hasDoorSide(DIR_RIGHT) != 0 && rP.hasDoorSide(DIR_LEFT) != 0)
					        {
						        ds1 = room.findDoors(DIR_RIGHT);
								ds2 = rP.findDoors(DIR_LEFT);
					            
					            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                {
    								Debug.Log("2 [" + toX + ";" + toZ + "|" + room.width + ";" + room.height + "]");
    								Debug.Log("ds1.length=" + ds1.Length + "  -  ds2.length=" + ds2.Length);
                                }
					        
					            cF = false;
					            cS = false;
					            for(var i = 0; i < ds1.Length && !cS; ++i)
						        for(var j = 0; j < ds2.Length && !cS; ++j)
					            {
					                if((toZ + ds1[i].z) == (rP.z + ds2[j].z))
					                {
					                    if(ds1[i].state != Door.STATE_LINKED && ds2[j].state != Door.STATE_LINKED)
					                    {
					                        ds1[i].link = ds2[j];
					                        ds2[j].link = ds1[i];

					                        ds1[i].state = Door.STATE_LINKED;
					                        ds2[j].state = Door.STATE_LINKED;
					                    
					                        cF = true;
					                    }
					                    else if(ds1[i].state == ds2[j].state && ds1[i].link == ds2[j] && ds2[j].link == ds1[i])
					                    {
					                        cF = true;
					                    }
					                    else
					                    {
					                        cF = false;
					                        cS = true;
                                            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                                Debug.Log("[" + i + ";" + j + "] tiro un false... 2");
					                    }
					                }
					            }
				            }
				            
				            if(!cF)
				            {
			                    if((flag & DIR_RIGHT) != 0)
			                    {
			                        if((flag & DIR_BOTTOM) != 0)
			                            return insertRoom(room, toX, toZ - 1, flag, count);
			                        else
			                            return insertRoom(room, toX, toZ + 1, flag | DIR_TOP, count);
			                    }
			                    else
		                        {
			                        return insertRoom(room, toX - 1, toZ, flag | DIR_LEFT, count);
		                        }
				            }
					    }
					}
				}
			    else if(isHorizontTriggeredMovable)
			    {
					// The new room sits on rP's top edge. Doors are paired on x, and a failure
					// shifts the room along x or one cell up.
					if(nZ == rP.height)
					{
					    if(room.hasDoorSide(DIR_BOTTOM) != 0 || rP.hasDoorSide(DIR_TOP) != 0)
					    {
					        if(room.hasDoorSide(DIR_BOTTOM) != 0 && rP.hasDoorSide(DIR_TOP) != 0)
					        {
						        ds1 = room.findDoors(DIR_BOTTOM);
								ds2 = rP.findDoors(DIR_TOP);
					            
					            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                {
    								Debug.Log("3 [" + toX + ";" + toZ + "|" + room.width + ";" + room.height + "]");
    								Debug.Log("ds1.length=" + ds1.Length + "  -  ds2.length=" + ds2.Length);
                                }
					        
					            cF = false;
					            cS = false;
					            for(var i = 0; i < ds1.Length && !cS; ++i)
						        for(var j = 0; j < ds2.Length && !cS; ++j)
					            {
					                if((toX + ds1[i].x) == (rP.x + ds2[j].x))
					                {
					                    if(ds1[i].state != Door.STATE_LINKED && ds2[j].state != Door.STATE_LINKED)
					                    {
					                        ds1[i].link = ds2[j];
					                        ds2[j].link = ds1[i];

						                    ds1[i].state = Door.STATE_LINKED;
						                    ds2[j].state = Door.STATE_LINKED;

					                        cF = true;
					                    }
					                    else if(ds1[i].state == ds2[j].state && ds1[i].link == ds2[j] && ds2[j].link == ds1[i])
					                    {
					                        cF = true;
					                    }
					                    else
					                    {
					                        cF = false;
					                        cS = true;
                                            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                                Debug.Log("[" + i + ";" + j + "] tiro un false... 3");
					                    }
					                }
					            }
				            }
				            
				            if(!cF)
				            {
			                    if((flag & DIR_BOTTOM) != 0)
			                    {
			                        if((flag & DIR_LEFT) != 0)
			                            return insertRoom(room, toX - 1, toZ, flag, count);
			                        else
			                            return insertRoom(room, toX + 1, toZ, flag | DIR_RIGHT, count);
			                    }
			                    else
		                        {
			                        return insertRoom(room, toX, toZ + 1, flag | DIR_TOP, count);
		                        }
				            }
					    }
				        else
			        		continue;
					}
					else if(-nZ == room.height)
					{
					    // The new room sits under rP's bottom edge. Same pairing, and a failure
					    // shifts along x or one cell down.
					    if(room.hasDoorSide(DIR_TOP) != 0 || rP.hasDoorSide(DIR_BOTTOM) != 0)
					    {
					        if(room.hasDoorSide(DIR_TOP) != 0 && rP.hasDoorSide(DIR_BOTTOM) != 0)
					        {
						        ds1 = room.findDoors(DIR_TOP);
								ds2 = rP.findDoors(DIR_BOTTOM);
					            
					            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                {
    								Debug.Log("4 [" + toX + ";" + toZ + "|" + room.width + ";" + room.height + "]");
    								Debug.Log("ds1.length=" + ds1.Length + "  -  ds2.length=" + ds2.Length);
                                }
					        
					            cF = false;
					            cS = false;
					            for(var i = 0; i < ds1.Length && !cS; ++i)
						        for(var j = 0; j < ds2.Length && !cS; ++j)
					            {
					                if((toX + ds1[i].x) == (rP.x + ds2[j].x))
					                {
					                    if(ds1[i].state != Door.STATE_LINKED && ds2[j].state != Door.STATE_LINKED)
					                    {
					                        ds1[i].link = ds2[j];
					                        ds2[j].link = ds1[i];

						                    ds1[i].state = Door.STATE_LINKED;
						                    ds2[j].state = Door.STATE_LINKED;

					                        cF = true;
					                    }
					                    else if(ds1[i].state == ds2[j].state && ds1[i].link == ds2[j] && ds2[j].link == ds1[i])
					                    {
					                        cF = true;
					                    }
					                    else
					                    {
					                        cF = false;
					                        cS = true;
                                            if(DEBUG_ROOMID >= 0 && !room.corridor && room.countId == DEBUG_ROOMID)
                                                Debug.Log("[" + i + ";" + j + "] tiro un false... 4");
					                    }
					                }
					            }
				            }
				            
				            if(!cF)
				            {
					                if((flag & DIR_TOP) != 0)
					                {
					                    if((flag & DIR_LEFT) != 0)
					                        return insertRoom(room, toX - 1, toZ, flag, count);
					                    else
					                        return insertRoom(room, toX + 1, toZ, flag | DIR_RIGHT, count);
					                }
					                else
	        		                    return insertRoom(room, toX, toZ - 1, flag | DIR_BOTTOM, count);
				            }
					    }
				    }
				}
			}
		}

		// No conflict remains, so the position is committed. The caller still has to push the room
		// into areasMap.
		room.x = toX;
		room.z = toZ;

		return true;
	}

	public virtual Room getFirstRoom ()
	{
		// The root room, or null before any main room exists.
		return mainRoomsList.length != 0 ? (Room)mainRoomsList[0] : null;
	}

	public virtual Room getLastRoom ()
	{
		// The main room attached last, or null when the list is empty.
		return mainRoomsList.length != 0 ? (Room)mainRoomsList[mainRoomsList.length-1] : null;
	}

	public virtual Room[] getRoomsByDifficulty (int difficulty)
	{
		// Scans every entry in rooms, including ones never placed, and returns those whose
		// difficulty matches, in creation order.
		var ret = new Array();
		Room r = null;
		
		foreach (Room room in rooms)
		{
			r = room;
			if(r.difficulty == difficulty)
			    ret.Push(r);
		}

		Room[] retR = new Room[ret.length];

		for(var i  = 0; i < retR.Length; ++ i)
		    retR[i] = ret[i] as Room;
		    
		return retR;
	}
	
}
