/*
 * Runs the first scene. It chooses server base URLs, waits for the intro movie and for login
 * readiness, then either shows a guest landing page or loads the first game scene. Web builds read
 * key=value lines from a config file in a coroutine and fall back to the built-in defaults if the
 * request fails; other builds use the defaults directly. Update polls every frame and proceeds
 * only when a frame countdown, path loading, the movie and login all allow it. alreadyStarted
 * keeps the scene load from repeating.
 */
using System.Collections;
using System.Text.RegularExpressions;
using System;
using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class FirstLaunch : MonoBehaviour
{
    public bool isWebVersion;

    public UMoviePlayer movieIntro;

    public string configFileName;

    private bool alreadyStarted;

    public string FirstSceneToLoad;

    public string defaultPersistenceURL;

    public string defaultDataBaseURL;

    public string defaultAssetsURL;

    public bool pathsLoaded;

    public UGUI GuestLandingPage;

    [NonSerialized]
    private static FirstLaunch self;

    /// <summary>
    /// Decremented every Update; launching waits until it goes negative, which takes 61 frames from
    /// 60.
    /// </summary>
    private int sarlanga;

    public FirstLaunch()
    {
        this.isWebVersion = true;
        this.defaultPersistenceURL = "http://game-server.example/api/";
        this.defaultDataBaseURL = "http://game-server.example/nfeditor/api/api.php";
        this.defaultAssetsURL = "http://game-server.example/Assets/";
        this.sarlanga = 60;
    }

    public static FirstLaunch Get()
    {
        return FirstLaunch.self;
    }

    public virtual void Start()
    {
        FirstLaunch launcher = this;
        FirstLaunch.self = this;
        // Installs browser focus and blur handlers on the hosting page that send messages to the
        // WEBCONNECTOR object.
        UnityEngine.Application.ExternalEval("function onfoc(){GetUnity().SendMessage('WEBCONNECTOR','BrowserFocus','...');}");
        UnityEngine.Application.ExternalEval("function onblr(){GetUnity().SendMessage('WEBCONNECTOR','BrowserBlur','...');}");
        UnityEngine.Application.ExternalEval("window.onfocus=onfoc;");
        UnityEngine.Application.ExternalEval("window.onblur=onblr;");
        this.alreadyStarted = false;
        // An empty or missing inspector value falls back to VillageToonSelect.
        if (this.FirstSceneToLoad == null || this.FirstSceneToLoad == String.Empty)
        {
            this.FirstSceneToLoad = "VillageToonSelect";
        }
        if (this.isWebVersion)
        {
            this.pathsLoaded = false;
            StartCoroutine(launcher.loadPaths());
        }
        else
        {
            Persistenciator.baseURL = this.defaultPersistenceURL;
            DropSystemScript.databaseHost = this.defaultDataBaseURL;
            WebAssetsManager.Get().hostUrl = this.defaultAssetsURL;
            this.pathsLoaded = true;
        }
    }

    private IEnumerator loadPaths()
    {
        bool pathsProcessed = false;
        if (UnityEngine.Application.isEditor)
        {
            // In the editor, the config is read from paths.txt in the project data folder instead
            // of configFileName.
            this.configFileName = "file://" + UnityEngine.Application.dataPath + "/paths.txt";
        }
        Debug.Log("Loading: " + this.configFileName);
        WWW request = new WWW(this.configFileName);
        yield return request;
        if (request != null && request.error == null)
        {
            string text = request.text;
            // Splitting on '\n' leaves any '\r' on each line; processLine strips it.
            string[] lines = text.Length != 0 ? text.Split("\n"[0]) : new string[0];
            Debug.Log("Processing paths...\n");
            for (int i = 0; i < lines.Length; i++)
            {
                this.processLine(lines[i]);
            }
            pathsProcessed = true;
            Debug.Log("Path processing complete.\n");
        }
        else
        {
            this.pathsLoaded = true;
        }
        // On any request error, the built-in defaults are applied to all three hosts.
        if (!pathsProcessed)
        {
            Persistenciator.baseURL = this.defaultPersistenceURL;
            DropSystemScript.databaseHost = this.defaultDataBaseURL;
            WebAssetsManager.Get().hostUrl = this.defaultAssetsURL;
        }
        this.pathsLoaded = true;
        // TextManager starts only after the paths are settled, so it gets the configured or
        // default asset host.
        TextManager.Get().ManualAwake(WebAssetsManager.Get().hostUrl);
    }

    private void processLine(string line)
    {
        // trim removes every space, not only those at the ends, so "AssetsPath = x" still matches
        // its key.
        line = this.trim(line);
        line = line.Replace("\n", String.Empty).Replace("\r", String.Empty);
        if (line.Length >= 1)
        {
            // Lines without an '=' are skipped; the value is taken up to the next '=', and unknown keys
            // are skipped.
            string[] parts = line.Split("="[0]);
            if (parts.Length < 2)
            {
                return;
            }
            string value = parts[1];
            // Keys are compared exactly, so casing must match.
            if (parts[0] == "PersistencePath")
            {
                Persistenciator.baseURL = value;
                Debug.Log(RuntimeServices.op_Addition("Set: Persistenciator.baseURL = ", value));
            }
            else if (parts[0] == "ItemsPath")
            {
                DropSystemScript.databaseHost = value;
                Debug.Log(RuntimeServices.op_Addition("Set: DropSystemScript.databaseHost = ", value));
            }
            else if (parts[0] == "AssetsPath")
            {
                WebAssetsManager.Get().hostUrl = value;
                Debug.Log(RuntimeServices.op_Addition("Set: WebAssetsManager.hostURL = ", value));
            }
        }
    }

    public virtual void LoadNextScene()
    {
        WebAssetsManager.Get().DownloadAndStartNextScene(this.FirstSceneToLoad, 0);
        this.alreadyStarted = true;
        // Clears the login object's reference to the launcher once the scene load has begun.
        GameController.Get().login.FirstLaunchGO = null;
    }

    public virtual void OnClick(UGUIObject obj)
    {
        if (obj.getName() == "btnLogin")
        {
            LoginChecker.getInstance().DoExternalCall("UnityRequest", "showLogin", "showLogin");
        }
        else
        {
            // Only btnGuest loads the scene; any other name besides btnLogin is ignored.
            if (!(obj.getName() != "btnGuest"))
            {
                this.LoadNextScene();
                // Stops the landing page from dispatching further child events, so a second click
                // cannot start another load.
                this.GuestLandingPage.dispatchChildEvents = false;
            }
        }
    }

    public virtual void Update()
    {
        this.sarlanga--;
        // Web builds wait for the movie to finish; other builds also proceed if it was never
        // launched. The guest branch does not set alreadyStarted, so it runs again each frame
        // until a button is clicked.
        if (this.sarlanga < 0 && this.pathsLoaded && !this.alreadyStarted && (this.movieIntro.isDone || !this.isWebVersion && !this.movieIntro.isLaunched) && !RuntimeServices.EqualityOperator(WebAssetsManager.Get(), null) && GameController.Get().login.readyToLaunch)
        {
            if (Persistenciator.IsGuestPlayer())
            {
                this.GuestLandingPage.gameObject.active = true;
                this.movieIntro.gameObject.active = false;
            }
            else
            {
                this.LoadNextScene();
            }
        }
    }

    public virtual string trim(string str)
    {
        return Regex.Replace(str, " ", String.Empty);
    }
}
