using UnityEngine;

/// <summary>
/// Button of one spell, on the spell sheet or, with isCharDesc, on the character description of
/// the character select screen. Its tooltip describes the spell.
/// </summary>
[System.Serializable]
public class USpell : UButton {
	public Spell reference;
	public bool isCharDesc;
	
	private Spell toolTipReference;
	
	public USpell () {
	}
	
	public override void update (Vector3 tPosition, Vector3 tScale) {
		// The tooltip must hold text before the mouse reaches the button, or no tooltip is asked;
		// it is written again whenever the button gets another spell.
		if(reference != null && reference != toolTipReference) {
			toolTipReference = reference;
			refreshToolTip();
		}
		base.update(tPosition, tScale);
	}
	
	/// <summary>
	/// The character description has no player yet, so it shows the title and the description
	/// only; elsewhere the spell's full tooltip, with level and learn state, is shown.
	/// </summary>
	public override void refreshToolTip () {
		if(reference == null)
			toolTip = "";
		else if(isCharDesc)
			toolTip = TextManager.Get().Text(reference.title) + "\n" + reference.getToolTipDescription();
		else
			toolTip = reference.getToolTipText();
	}
}
