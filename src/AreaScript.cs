using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// An area of a room prefab where enemies spawn: a child of the room whose local position is its
/// center (y 10 is the floor of the room) and whose local x and z scale are its extent.
/// </summary>
[Serializable]
public class AreaScript : MonoBehaviour
{
	// getLocation looks this far from the asked point, in world units.
	[NonSerialized]
	static public float LOCATION_SEARCH_DISTANCE = 10;
	// The floor is searched this far above and below the asked point.
	[NonSerialized]
	static public float LOCATION_FLOOR_RANGE = 50;
	
	public virtual float getArea ()
	{
		return transform.localScale.x * transform.localScale.z;
	}
	
	public virtual Pos getCenter (float y)
	{
		return new Pos(transform.localPosition.x, y, transform.localPosition.z);
	}
	
	/// <summary>
	/// Instantiates the prefabs (PrefabGO) of this area for a room turned by rot whose center is
	/// (x, z), at height y, under the EntityManager. One entity stands at the area center, several
	/// stand on a ring a quarter of the area wide. Entities whose generation id died on this map are
	/// skipped. randomRotation turns each entity to a random yaw, otherwise it faces the area's yaw
	/// turned with the room; relocate moves each entity to the free spot getLocation finds nearby.
	/// </summary>
	public virtual void spawn (Array prefabs, int rot, float x, float y, float z, bool randomRotation, bool relocate)
	{
		Quaternion roomRotation = Quaternion.Euler(0, rot, 0);
		float ringDistance = prefabs.length > 1 ? Mathf.Min(transform.localScale.x, transform.localScale.z) * 0.25f : 0;
		
		for (int i = 0; i < prefabs.length; ++i)
		{
			PrefabGO prefab = (PrefabGO)prefabs[i];
			if (Generator.isEntityDead(prefab.id))
				continue;
			
			float angle = i * 360.0f / prefabs.length * Mathf.Deg2Rad;
			Vector3 local = new Vector3(transform.localPosition.x + Mathf.Sin(angle) * ringDistance, 0, transform.localPosition.z + Mathf.Cos(angle) * ringDistance);
			local = roomRotation * local;
			
			GameObject entity = (GameObject)Instantiate(prefab.go);
			entity.transform.parent = EntityManager.getManager().transform;
			entity.transform.localPosition = new Vector3(x + local.x, y, z + local.z);
			
			float yaw = randomRotation ? Utils.randomInt(0, 359) : rot + transform.localEulerAngles.y;
			entity.transform.localRotation = Quaternion.Euler(0, yaw, 0);
			
			if (relocate)
			{
				Vector3 location = getLocation(entity, entity.transform.position);
				if (location != entity.transform.position)
					entity.transform.position = new Vector3(location.x, entity.transform.position.y, location.z);
			}
			
			EntityMain entityMain = (EntityMain)entity.GetComponent(typeof(EntityMain));
			if (entityMain)
				entityMain.generationID = prefab.id;
		}
	}
	
	/// <summary>
	/// getLocation with the entity's collision shape; an entity without EntityMain counts as a unit
	/// capsule.
	/// </summary>
	static public Vector3 getLocation (GameObject entity, Vector3 pos)
	{
		EntityMain entityMain = (EntityMain)entity.GetComponent(typeof(EntityMain));
		if (!entityMain)
			return getLocation(pos, 1, 1, 0, Vector3.zero);
		return getLocation(pos, entityMain.GetCollisionAreaRadius(), entityMain.GetCollisionAreaHeight(), entityMain.GetCollisionAreaStepOffset(), entityMain.GetCollisionAreaCenter());
	}
	
	/// <summary>
	/// Finds the nearest point on the floor (a collider of the "Terrain" layer) at pos or around it
	/// where a capsule of this radius and height, standing on the floor and shifted by center's x
	/// and z, touches nothing but floor and entities; obstacles lower than stepOffset are stepped
	/// over. Points are tried at pos, then on rings of 8 around it every two radii (at least 0.5)
	/// up to LOCATION_SEARCH_DISTANCE. Returns the floor point, or pos unchanged when no point fits.
	/// </summary>
	static public Vector3 getLocation (Vector3 pos, float radius, float height, float stepOffset, Vector3 center)
	{
		int floorMask = layerBit("Terrain");
		int obstacleMask = ~(floorMask | layerBit("Player") | layerBit("Companions") | layerBit("Enemies") | layerBit("Neutrals") | layerBit("Ignore Raycast"));
		
		float ringStep = Mathf.Max(radius * 2, 0.5f);
		int rings = Mathf.CeilToInt(LOCATION_SEARCH_DISTANCE / ringStep);
		
		for (int ring = 0; ring <= rings; ++ring)
		{
			int tries = ring == 0 ? 1 : 8;
			for (int i = 0; i < tries; ++i)
			{
				float angle = i * 45 * Mathf.Deg2Rad;
				float spotX = pos.x + Mathf.Sin(angle) * ring * ringStep;
				float spotZ = pos.z + Mathf.Cos(angle) * ring * ringStep;
				
				RaycastHit hit;
				if (!Physics.Raycast(new Ray(new Vector3(spotX, pos.y + LOCATION_FLOOR_RANGE, spotZ), Vector3.down), out hit, LOCATION_FLOOR_RANGE * 2, floorMask))
					continue;
				
				if (capsuleFits(new Vector3(spotX + center.x, hit.point.y, spotZ + center.z), radius, height, stepOffset, obstacleMask))
					return new Vector3(spotX, hit.point.y, spotZ);
			}
		}
		return pos;
	}
	
	// Checks the capsule with spheres from stepOffset (at most its top) up to its top, one radius
	// apart.
	static private bool capsuleFits (Vector3 floor, float radius, float height, float stepOffset, int obstacleMask)
	{
		float top = Mathf.Max(height - radius, 0);
		float h = Mathf.Min(stepOffset + radius, top);
		float step = Mathf.Max(radius, 0.1f);
		while (true)
		{
			if (Physics.CheckSphere(new Vector3(floor.x, floor.y + h, floor.z), radius, obstacleMask))
				return false;
			if (h >= top)
				return true;
			h = Mathf.Min(h + step, top);
		}
	}
	
	static private int layerBit (string name)
	{
		int layer = LayerMask.NameToLayer(name);
		return layer < 0 ? 0 : 1 << layer;
	}
}
