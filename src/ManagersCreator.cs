/*
 * Instantiates each prefab at the scene root unless an object with its name already exists; each
 * copy takes the prefab's exact name so later checks find it.
 */
using System;
using UnityEngine;

[Serializable]
public class ManagersCreator : MonoBehaviour {
		
	public GameObject[] prefabs;
		
	// Function Start
	public virtual void Start () {
		
		for(int it=0;prefabs != null && it<prefabs.Length;it++){
			GameObject g = prefabs[it];
			GameObject gexist = g ? GameObject.Find( g.name ) : null;
			if( gexist == null){
				if(g) {
					gexist = (GameObject)Instantiate(g);
					gexist.name = g.name;
					gexist.transform.parent = null;
				}
			}
		}
		
	}
	
}//class
