/// <summary>
/// Item fixed to the GOLD type whose quantity field holds the money amount.
/// </summary>
[System.Serializable]
public class Gold : Item
{

	public override UssableTypes getType()
	{
		return UssableTypes.GOLD;
	}

	public Gold(int money)
	{
		quantity = money;
	}

}
