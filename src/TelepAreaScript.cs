using System;

/// <summary>
/// An area of a room prefab where portals appear.
/// </summary>
[Serializable]
public class TelepAreaScript : AreaScript
{
}
