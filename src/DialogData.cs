/*
 * Bundles script, quest text and text ids with a GameObject; soundId is not a constructor argument
 * and starts at -1.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogData
{
	public int scriptId;
	public int textQuestId;
	public int textId;
	public GameObject @ref;
	public int soundId;

	public DialogData(int scriptId,int textQuestId,int textId,GameObject @ref)
	{
		this.scriptId=scriptId;
		this.textQuestId=textQuestId;
		this.textId=textId;
		this.@ref=@ref;
		soundId=-1;
	}
}
