// Stand-in for the web page that hosts the game and its game server's save service: answers
// Application.ExternalCall("UnityRequest", object, replyMethod, request, data) for loadGame,
// saveGame, deletePlayer and showLogin, keeping one account's saves as files in a folder; set to guest,
// it tells the game at start that nobody is signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class WebPage : MonoBehaviour
{
	public string saveFolder = "saves";
	/// <summary>Nobody is signed in on the page: at start it tells the game's LoginChecker its user is "guest".</summary>
	public bool guest;
	private readonly List<string[]> replies = new List<string[]>();

	/// <summary>Creates the page object, kept across scenes, and hands it every ExternalCall.</summary>
	public static WebPage Install(string saveFolder)
	{
		GameObject page = new GameObject("WebPage");
		UnityEngine.Object.DontDestroyOnLoad(page);
		WebPage webPage = (WebPage)page.AddComponent(typeof(WebPage));
		webPage.saveFolder = saveFolder;
		Application.externalCallHandler = webPage.ExternalCall;
		return webPage;
	}

	public void ExternalCall(string function, object[] args)
	{
		if (function != "UnityRequest" || args.Length < 4)
			return;
		string target = (string)args[0], reply = (string)args[1], request = (string)args[2], data = (string)args[3];
		string answer = Answer(request, data);
		// The page answers later, as a browser does: on the next frame.
		if (answer != null)
			replies.Add(new[] { target, reply, answer });
	}

	/// <summary>The page's answer to a request, or null where it sends none.</summary>
	public string Answer(string request, string data)
	{
		Directory.CreateDirectory(saveFolder);
		switch (request)
		{
		case "loadGame":
			// tips~achievements~tutorials~ID|record^ID|record, or nothing for an account with no character
			// (the game reads an empty character list as a record and fails on it).
			string account = Path.Combine(saveFolder, "account.txt");
			if (!File.Exists(account) || !CharacterFiles().Any())
				return string.Empty;
			string characters = string.Join("^", CharacterFiles().Select(f => Path.GetFileNameWithoutExtension(f) + "|" + File.ReadAllText(f)));
			return File.ReadAllText(account) + "~" + characters;
		case "saveGame":
			// ID,character,tips,achievements,tutorials, : a new character (ID -1) gets the next free ID.
			string[] fields = data.Split(',');
			int id = int.Parse(fields[0]);
			if (id < 0)
				id = CharacterFiles().Select(f => int.Parse(Path.GetFileNameWithoutExtension(f))).DefaultIfEmpty(0).Max() + 1;
			File.WriteAllText(Path.Combine(saveFolder, id + ".txt"), fields[1]);
			File.WriteAllText(Path.Combine(saveFolder, "account.txt"), fields[2] + "~" + fields[3] + "~" + fields[4]);
			return id.ToString();
		case "deletePlayer":
			File.Delete(Path.Combine(saveFolder, data + ".txt"));
			return string.Empty;
		default:
			// showLogin opens the page's sign-in, which is not rebuilt here: no answer.
			return null;
		}
	}

	private IEnumerable<string> CharacterFiles()
	{
		return Directory.GetFiles(saveFolder, "*.txt").Where(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out _)).OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f)));
	}

	public void Start()
	{
		if (guest)
			GameObject.Find("LoginChecker").SendMessage("LaunchReady", "guest");
	}

	public void Update()
	{
		string[][] due = replies.ToArray();
		replies.Clear();
		foreach (string[] r in due)
		{
			GameObject target = GameObject.Find(r[0]);
			if (target)
				target.SendMessage(r[1], r[2], SendMessageOptions.DontRequireReceiver);
		}
	}
}
