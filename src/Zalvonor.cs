/// <summary>
/// Zalvonor takes None 0, Health 1 or Mana 2.
/// </summary>
[System.Serializable]
public enum Zalvonor
{
	None,
	Health,
	Mana
}
