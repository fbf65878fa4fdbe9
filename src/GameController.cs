/*
 * Keeps one persistent controller that registers the shared WebAssetsManager and refreshes its
 * download progress every frame. The first controller to Awake while no manager is registered
 * becomes the unique one. Any later controller deactivates and destroys its own object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GameController : MonoBehaviour
{
    [NonSerialized]
    public static GameController singleInstance;

    public bool debugMode;

    public bool isUnique;

    public WebAssetsManager webAssetManager;

    public LoginChecker login;

    public GameController()
    {
        this.webAssetManager = null;
    }

    public static GameController Get()
    {
        return GameController.singleInstance;
    }

    public virtual void Update()
    {
        if (!(bool)GameController.singleInstance && this.isUnique)
        {
            GameController.singleInstance = this;
        }
        // Only the unique instance re-registers its own manager, and only if the registered one
        // has become null.
        if (this.isUnique && RuntimeServices.EqualityOperator(WebAssetsManager.Get(), null) && this.webAssetManager != null)
        {
            WebAssetsManager.Set(this.webAssetManager);
        }
        // Download progress is advanced once per frame here.
        WebAssetsManager.Get().UpdateDownloadProgress();
        WebAssetsManager.Get().GetDownloadProgress();
    }

    public virtual void Awake()
    {
        WebAssetsManager webAssetsManager = WebAssetsManager.Get();
        if (RuntimeServices.EqualityOperator(webAssetsManager, null))
        {
            WebAssetsManager.Set(this.webAssetManager);
            this.isUnique = true;
            GameController.singleInstance = this;
        }
        else
        {
            this.gameObject.active = false;
            this.isUnique = false;
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void OnApplicationQuit()
    {
        // Unloads every asset held by this controller's manager when the application quits.
        this.webAssetManager.UnloadAllAssets();
    }
}
