using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a popup on screen for each unlocked achievement, one after another, each for showTime
/// seconds on the side it asks for. mInstance creates the manager the first time it is needed.
/// </summary>
[System.Serializable]
public class AchievementPopupManager : MonoBehaviour {
	public float showTime = 4;
	public float popupWidth = 260;
	public float popupHeight = 64;
	public float margin = 10;
	
	[System.NonSerialized]
	private static AchievementPopupManager instance;
	
	private class Popup {
		public AchievementPopupSide side;
		public Texture image;
		public string name;
	}
	
	private Queue<Popup> popups = new Queue<Popup>();
	private Popup current;
	private float currentEnd;
	
	public static AchievementPopupManager mInstance {
		get {
			if(!instance) {
				GameObject go = new GameObject("AchievementPopupManager");
				instance = (AchievementPopupManager)go.AddComponent(typeof(AchievementPopupManager));
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}
	
	public virtual void Awake () {
		instance = this;
	}
	
	/// <summary>
	/// Queues the popup; image is the file name of its picture, looked up in the resources
	/// without its extension, and the popup shows the name alone when there is none.
	/// </summary>
	public virtual void SendUnityAward (AchievementPopupSide side, string image, string name) {
		Popup popup = new Popup();
		popup.side = side;
		popup.name = name;
		if(!string.IsNullOrEmpty(image))
			popup.image = Resources.Load(System.IO.Path.GetFileNameWithoutExtension(image), typeof(Texture)) as Texture;
		popups.Enqueue(popup);
	}
	
	/// <summary>
	/// Reports the unlocked achievement's id to the page hosting the game.
	/// </summary>
	public virtual void SendStat (int id) {
		Application.ExternalCall("SendStat", id);
	}
	
	public virtual void Update () {
		if(current != null && Time.time >= currentEnd)
			current = null;
		if(current == null && popups.Count > 0) {
			current = popups.Dequeue();
			currentEnd = Time.time + showTime;
		}
	}
	
	public virtual void OnGUI () {
		if(current == null)
			return;
		float x = current.side == AchievementPopupSide.LEFT ? margin : Screen.width - popupWidth - margin;
		Rect rect = new Rect(x, margin, popupWidth, popupHeight);
		GUI.Box(rect, current.name);
		if(current.image)
			GUI.DrawTexture(new Rect(rect.x + margin, rect.y + margin, popupHeight - margin*2, popupHeight - margin*2), current.image);
	}
}
