/*
 * On Start, finds the child areas "AreaApparition" and "AreaTrigger" and takes the larger of each
 * one's world x or z scale as its size. It then spawns entitiesAtStart. A single entity appears at
 * the apparition center; several are placed evenly on a circle around it.
 */
using UnityEngine;

[System.Serializable]

public class SpawnerArea : MonoBehaviour {
	public GameObject[] entitiesAtStart;
	
	private Transform areaApparition;
	private Transform areaTrigger;
	private float areaApparitionSize;
	private float areaTriggerSize;
	
	public virtual void Start () {
		areaApparition = transform.Find("AreaApparition");
		if(areaApparition.lossyScale.x > areaApparition.lossyScale.z)
			areaApparitionSize = areaApparition.lossyScale.x;
		else
			areaApparitionSize = areaApparition.lossyScale.z;
		print("areaApparitionSize: " + areaApparitionSize);
		areaTrigger = transform.Find("AreaTrigger");
		if(areaTrigger.lossyScale.x > areaTrigger.lossyScale.z)
			areaTriggerSize = areaTrigger.lossyScale.x;
		else
			areaTriggerSize = areaTrigger.lossyScale.z;
		print("areaTriggerSize: " + areaTriggerSize);
		
		
		SpawnEntities(entitiesAtStart);
	}
	
	public virtual void Update () {
	}
	
	public virtual void SpawnEntities(GameObject[] entities) {
		// An empty array only prints a warning.
		if(entities.Length <= 0)
			print("WARNING!!! Trying to spawn " + entities.Length + " entities");
		else{
			GameObject go;
			if(entities.Length == 1)
				go = (GameObject)Instantiate(entities[0], areaApparition.position, areaApparition.rotation);
			else{
				Vector3 pos;
				float ang = 0.0f;
				// The radius is a quarter of the apparition size, and the angles are spread evenly
				// over 360 degrees.
				float dist = areaApparitionSize * 0.25f;
				float angInc = 360.0f / entities.Length;
				foreach(GameObject entity in entities){
					pos = areaApparition.position;
					// Example: 4 entities with size 8 give radius 2 at 0, 90, 180 and 270 degrees.
					// The (x, z) offsets are (0,2), (2,0), (0,-2) and (-2,0), and the first one
					// lies along +z.
					pos.x = pos.x + Mathf.Sin(ang * Mathf.Deg2Rad) * dist;
					pos.z = pos.z + Mathf.Cos(ang * Mathf.Deg2Rad) * dist;
					Instantiate(entity, pos, areaApparition.rotation);
					ang += angInc;				
				}
			}
		}			
	}
}
