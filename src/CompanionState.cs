/// <summary>
/// Lists a companion's states, from START = 0 to FREE_GOTO_PLACE = 15. Inserting a member renumbers
/// every state after it.
/// </summary>
[System.Serializable]
public enum CompanionState
{
	START,
	WAIT,
	CLOSE_TO_PLAYER_GROUP_WAIT,
	CLOSE_TO_PLAYER_GROUP,
	CLOSE_TO_PLAYER_WANDERING_OFF,
	CLOSE_TO_PLAYER_WANDERING_ON,
	CLOSE_TO_PLAYER_FROM_FAR_WAIT,
	FOLLOW_PLAYER,
	GO_TO_ENEMY_TARGET,
	ATTACK_ENEMY_TARGET,
	ATTACK_FRUSTRATION,
	DYING,
	DEAD_WAITING_TO_DISSAPEAR,
	DISSAPEAR_WAITING_TO_RESPAWN,
	FREE_IDLE,
	FREE_GOTO_PLACE,
}
