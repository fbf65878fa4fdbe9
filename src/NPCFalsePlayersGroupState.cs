/// <summary>
/// Lists the states of a false-player group from START = 0 to NOT_WORKING_TRANSITION = 4.
/// </summary>
[System.Serializable]
public enum NPCFalsePlayersGroupState
{
	START,
	IDLE_FOREVER,
	NOT_WORKING_FIRST_TIME,
	WORKING,
	NOT_WORKING_TRANSITION,
}
