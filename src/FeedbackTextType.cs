/// <summary>
/// Marks feedback text as DIALOGUE (0) or GAME_RESULT (1).
/// </summary>
[System.Serializable]
public enum FeedbackTextType
{
	DIALOGUE,
	GAME_RESULT,
}
