/// <summary>
/// Equipment that differs from its base only by reporting the HELMET type.
/// </summary>
[System.Serializable]
public class Helmet : Equipment
{

	public Helmet()
	{
	}

	public override UssableTypes getType()
	{
		return UssableTypes.HELMET;
	}

}
