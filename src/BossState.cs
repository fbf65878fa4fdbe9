/*
 * Serializable enum of boss states, declared from START to DEAD.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum BossState
	{
	START,
	WAITING,
	WORKING,
	DYING,
	DEAD
	}
