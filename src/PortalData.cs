/*
 * Describes one portal end: where it stands (map type, map id, room and x/z in the in* fields),
 * its entity tag, and where it leads (the to* fields and toTag). The constructor fills the
 * location and leaves the destination unset, with toTag -1, until setDest is called.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class PortalData
{
	public NeutralPortalBehaviour @ref;
	public int tag;
	public int inMapType;
	public int inMapId;
	public eRoomType inRoomId;
	public float inX;
	public float inZ;
	public bool spawned;
	public int toMapType;
	public int toMapId;
	public eRoomType toRoomId;
	public float toX;
	public float toZ;
	public int toTag;
	public bool isQuest;

	public PortalData(int entityTag,object inMapType,object inMapId,eRoomType inRoomId,float inX,float inZ,bool isQuest)
	{
		// Map type and id arrive as object and are unboxed to int through the Boo runtime, so
		// callers can pass boxed values.
		this.inMapType=RuntimeServices.UnboxInt32(inMapType);
		this.inMapId=RuntimeServices.UnboxInt32(inMapId);
		tag=entityTag;
		this.inRoomId=inRoomId;
		this.inX=inX;
		this.inZ=inZ;
		// spawned starts false; nothing in this class sets it.
		spawned=false;
		toTag=-1;
		this.isQuest=isQuest;
	}

	public virtual void setDest(int toMapType,int toMapId,eRoomType toRoomId,float toX,float toZ,int toTag)
	{
		this.toMapType=toMapType;
		this.toMapId=toMapId;
		this.toRoomId=toRoomId;
		this.toX=toX;
		this.toZ=toZ;
		this.toTag=toTag;
	}
}
