/*
 * Lets an entity occasionally show a line of dialogue. Each call rolls against
 * percentChancesToShow and, on success, takes the next text from a looping list, localizes it, and
 * drops it as floating text through the entity's EntityMain. Start picks a random starting line.
 */
using UnityEngine;

[System.Serializable]
public class TalkOnAirSystem
{
	public int percentChancesToShow;
	public string[] texts;
	public float fontColorRed = 0.99215686f, fontColorGreen = 0.88627451f, fontColorBlue = 0.49019608f;
	
	private int textCurrentIndex;
	
	public virtual void Start()
	{
		if (texts == null || texts.Length <= 0) textCurrentIndex = 0;
		else textCurrentIndex = Random.Range(0, texts.Length);
	}
	public virtual bool RandomChances()
	{
		// The int roll runs from 0 to 99, so 30 shows 30% of the time and 100 or more always
		// shows.
		return Random.Range(0, 100) < percentChancesToShow;
	}
	public virtual string GetCurrentTextAndAdvance()
	{
		// Needs a non-empty texts array; the index wraps to 0 after the last entry.
		string currentText = texts[textCurrentIndex];
	
		textCurrentIndex += 1;
		if (textCurrentIndex >= texts.Length) textCurrentIndex = 0;

		return TextManager.Get().Text(currentText);// Localized
	}
	public virtual void CheckAndTalk(GameObject entity)
	{
		if (!RandomChances()) return;
	
		((EntityMain)entity.GetComponent(typeof(EntityMain))).DropText(GetCurrentTextAndAdvance(), FeedbackTextType.DIALOGUE, entity.transform.position, 2.0f, 4.0f, 0, fontColorRed, fontColorGreen, fontColorBlue, entity);
	}
	public virtual void CheckAndTalkOnTheAir(GameObject entity, Vector3 pos)
	{
		if (!RandomChances()) return;
	
		((EntityMain)entity.GetComponent(typeof(EntityMain))).DropText(GetCurrentTextAndAdvance(), FeedbackTextType.DIALOGUE, pos, 2.0f, 4.0f, 0, fontColorRed, fontColorGreen, fontColorBlue);
	}
}
