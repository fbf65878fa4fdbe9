using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Gives every visible text in the selected language. Keys are the English texts themselves; the
/// texts come from the game server as one file per language, hostUrl + "lang/" + code + ".txt",
/// one "key TAB text" pair a line, with "\n" written as backslash-n.
/// </summary>
[Serializable]
public class TextManager : MonoBehaviour
{
	/// <summary>
	/// Language codes by language index; they name the text file and the intro video.
	/// </summary>
	public string[] langs;
	
	public int selected_language;
	
	/// <summary>
	/// Font covering the letters of the languages other than English.
	/// </summary>
	public Font unicodeFont;
	
	/// <summary>
	/// Textures drawn with words in them, for the languages other than English; one named
	/// NAME_CODE stands in for the texture NAME.
	/// </summary>
	public Texture[] languageImages;
	
	private Hashtable texts;
	
	[NonSerialized]
	private static TextManager self;
	
	public TextManager()
	{
		langs = new string[] { "en", "es", "fr", "ar" };
		texts = new Hashtable();
	}
	
	/// <summary>
	/// Labels ask for texts from the first scene on, so a missing manager is made at the first
	/// call, on a GameObject named as the manager prefab so ManagersCreator skips it.
	/// </summary>
	public static TextManager Get()
	{
		if (TextManager.self == null)
		{
			GameObject go = new GameObject("TextManager");
			go.AddComponent(typeof(TextManager));
		}
		return TextManager.self;
	}
	
	public virtual void Awake()
	{
		if (TextManager.self != null && TextManager.self != this)
		{
			this.enabled = false;
			UnityEngine.Object.Destroy(this.gameObject);
		}
		else
		{
			TextManager.self = this;
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		}
	}
	
	/// <summary>
	/// Called by FirstLaunch once the asset host is known.
	/// </summary>
	public virtual void ManualAwake(string hostUrl)
	{
		StartCoroutine(loadTexts(hostUrl + "lang/" + langs[selected_language] + ".txt"));
	}
	
	/// <summary>
	/// Until the file has arrived, or when it fails, every key reads as itself.
	/// </summary>
	private IEnumerator loadTexts(string url)
	{
		Debug.Log("Loading texts: " + url);
		WWW request = new WWW(url);
		yield return request;
		if (request.error != null)
		{
			Debug.Log("Texts not loaded: " + request.error);
			yield break;
		}
		Hashtable loaded = new Hashtable();
		string[] lines = request.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Replace("\r", string.Empty);
			int tab = line.IndexOf('\t');
			if (tab < 0)
				continue;
			string key = line.Substring(0, tab).Replace("\\n", "\n");
			string text = line.Substring(tab + 1).Replace("\\n", "\n");
			// Arabic is shaped once here, so labels draw it right to left as it is.
			if (selected_language == Languages.ARABIC)
				text = UnityArabicSupport.ArabicFixer.Fix(text);
			loaded[key] = text;
		}
		texts = loaded;
		Debug.Log("Texts loaded: " + texts.Count);
	}
	
	public virtual int GetLanguage()
	{
		return selected_language;
	}
	
	/// <summary>
	/// A key with no text comes back unchanged, so plain strings, numbers and texts already given
	/// pass through as they are.
	/// </summary>
	public virtual string Text(string key)
	{
		if (key == null || !texts.ContainsKey(key))
			return key;
		return (string)texts[key];
	}
	
	public virtual Texture Image(Texture image)
	{
		if (image == null || selected_language == Languages.ENGLISH || languageImages == null)
			return image;
		string name = image.name + "_" + langs[selected_language];
		for (int i = 0; i < languageImages.Length; i++)
			if (languageImages[i] != null && languageImages[i].name == name)
				return languageImages[i];
		return image;
	}
	
	public virtual Font UnicodeFont(Font font)
	{
		if (selected_language == Languages.ENGLISH || unicodeFont == null)
			return font;
		return unicodeFont;
	}
	
	/// <summary>
	/// The item's first tooltip line: quality and kind, e.g. "Rare Armor"; weapons have no kind.
	/// </summary>
	public virtual string ReArrangeItemTitle(string quality, string name, string type)
	{
		return joinWords(Text(quality), Text(type));
	}
	
	/// <summary>
	/// The item's title: quality and name, e.g. "Rare Leather Armor". Arabic words are already
	/// shaped right to left, so the same order reads there as name then quality.
	/// </summary>
	public virtual string ReArrangeItemDesc(string quality, string name, string type)
	{
		return joinWords(Text(quality), Text(name));
	}
	
	/// <summary>
	/// Drops stray spaces left by empty words, then translates.
	/// </summary>
	public virtual string CleanItemWord(string word)
	{
		if (word == null)
			return word;
		return Text(joinWords(word.Split(' ')));
	}
	
	private static string joinWords(params string[] words)
	{
		string ret = string.Empty;
		for (int i = 0; i < words.Length; i++)
			if (!string.IsNullOrEmpty(words[i]) && words[i].Trim() != string.Empty)
				ret = (ret == string.Empty) ? words[i].Trim() : ret + " " + words[i].Trim();
		return ret;
	}
}
