using System;

/// <summary>
/// An area of a room prefab where containers spawn.
/// </summary>
[Serializable]
public class ContainerAreaScript : AreaScript
{
}
