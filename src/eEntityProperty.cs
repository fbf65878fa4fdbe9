/// <summary>
/// Lists four entity properties, numbered 0 to 3.
/// </summary>
[System.Serializable]
public enum eEntityProperty
{
	PROPERTY_TP_DESTINATION,
	PROPERTY_ENTITY_TAG,
	PROPERTY_ENTITY_ROT,
	PROPERTY_COMPANION_STATE,
}
