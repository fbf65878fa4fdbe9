/*
 * Serializable holder for a single integer count.
 */
using System;

[Serializable]
public class PF_InfoConunter {
	public int count;
}
