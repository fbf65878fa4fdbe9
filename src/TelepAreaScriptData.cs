/*
 * Pairs a teleport area script with a used flag that starts false.
 */
using System;

[Serializable]
public class TelepAreaScriptData {
	public TelepAreaScript scriptRef;
	public bool used;

	public TelepAreaScriptData ( TelepAreaScript scriptRef ) {
		this.scriptRef = scriptRef;
		this.used = false;
	}
} // class
