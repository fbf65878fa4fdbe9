/*
 * Keeps a static list of companions, created empty when the component's Awake runs and shared by
 * every static method. addCompanion appends to it and assigns formation sides for the first two
 * companions. The other static methods walk the list to respawn or teleport, pause or resume,
 * deactivate, reparent or filter the companions.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array=UnityScript.Lang.Array;

[Serializable]
public class CompanionManager : MonoBehaviour
{
	[NonSerialized]
	static Array list;
	
	[NonSerialized]
	static CompanionManager manager;
	
	public virtual void Awake()
	{
		manager=this;
		InitializeMember();
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void InitializeMember()
	{
		list=new Array();
	}
	
	public static CompanionManager getManager()
	{
		return manager;
	}
	
	public static Array getCompanions()
	{
		return list;
	}
	
	public virtual Array getList()
	{
		return list;
	}
	
	public static void addCompanion(CompanionMain companion)
	{
		// Until the first Awake has run the list is null, and the companion is dropped without
		// being stored.
		if(list==null)
			return;
		list.Push(companion);
		int me=list.length;
		// Sides change only when the count becomes 1 or 2: one companion goes Back, two become
		// LeftBack and RightBack in insertion order. A third or later companion leaves all sides
		// as they are.
		if(me==1)
			arrangeOne();
		else
			if(me==2)
				arrangeTwo();
	}
	
	private static void arrangeOne()
	{
		for(int i=0; i<list.length; i++)
			(list[i] as CompanionMain).side=CompanionSide.Back;
	}
	
	private static void arrangeTwo()
	{
		for(int i=0; i<list.length; i++)
		{
			switch(i){
			case 0:
				(list[i] as CompanionMain).side=CompanionSide.LeftBack;
				break;
			case 1:
				(list[i] as CompanionMain).side=CompanionSide.RightBack;
				break;
			}
		}
	}
	
	public static void respawnCompanions()
	{
		CompanionMain C=null;
		// Entries that are not CompanionMain are skipped; living companions are teleported with
		// false, dead ones respawned.
		for(int i=0; i<list.length; i++)
		{
			C=(list[i] as CompanionMain);
			if(C==null)
			{
				continue;
			}
			if(C.components.IsAlive())
				C.Teleport(false);
			else
				C.Respawn();
		}
	}
	
	public static void lockCompanions(bool locked)
	{
		for(int i=0; i<list.length; i++)
			if(locked)
				(list[i] as CompanionMain).StopWorkingWithPlayer();
			else
				(list[i] as CompanionMain).ContinueWorkingWithPlayer();
	}
	
	public static void turnOff()
	{
		// Through late binding, fetches each entry's CompanionMain component and sets its active
		// property to false.
		for(int i=0; i<list.length; i++)
			RuntimeServices.SetProperty(RuntimeServices.Invoke(list[i],"GetComponent",new object[]{typeof(CompanionMain)}),"active",false);
	}
	
	public static void perpareToDestroy(Transform where)
	{
		for(int i=0; i<list.length; i++)
		{
		    object companionObject = UnityRuntimeServices.GetProperty(list[i],"gameObject");
		    if (!(companionObject is GameObject)) companionObject = Boo.Lang.Runtime.RuntimeServices.Coerce(companionObject, typeof(GameObject));
			GameObject go=((GameObject)companionObject);
			// The Unity bool check skips missing objects, and companions that already have a
			// parent keep it.
			if(go && go.transform.parent==null)
				go.transform.parent=where;
		}
	}
	
	public static void ResetTheMissignCompnanionsThatNeverHaveBeenInitializedToTheArrayForEverAndEverAgainIfThePlayerNeedsToZalvonorDotCom()
	{
		// Rebuilds the list keeping only companions whose CompanionMain reports
		// IsWorkingWithPlayer, preserving their order; the old Array is replaced, not edited.
		Array work=new Array();
		for(int i=0; i<list.length; i++)
			if(RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.Invoke(list[i],"GetComponent",new object[]{typeof(CompanionMain)}),"IsWorkingWithPlayer",new object[0])))
				work.Push(list[i]);
		list=work;
	}
}
