using System;
using UnityEngine;

/// <summary>
/// Per-companion hook QuestSystem calls when a level has started, for each GameObject in its
/// companions list. Nothing in the game adds to that list and no caller needs more, so there is
/// nothing to set up.
/// </summary>
[Serializable]
public class CompanionController : MonoBehaviour
{
	public virtual void Initialize()
	{
	}
}
