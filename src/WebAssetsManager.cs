/*
 * Drives scene changes and shared asset downloads. One instance sits in a static slot filled by
 * Set or CreateSingleton and read by Get, and it caches WebAsset downloads by name for every
 * WebResource. DownloadAndStartNextScene prepares music and picks the first LoadSceneState.
 * ChangeLoadSceneState runs each state's entry actions, such as fades, creating the load screen,
 * downloading the scene or loading it additively, and then stores the state.
 * UpdateDownloadProgress is polled repeatedly and moves to the next state once the fade or
 * download it is waiting on has finished. A full path runs: fade out, load screen, download, short
 * wait, fade out, additive load, fade in, run.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class WebAssetsManager
	{
	/// <summary>
	/// Null until Set or CreateSingleton fills it; WebResource.StartDownloading and WebScene.Load
	/// both reach it through Get.
	/// </summary>
	[NonSerialized]
	private static WebAssetsManager manager;
	public bool verboseOn = false;
	/// <summary>
	/// Prefix that WebScene.Load puts before each scene url.
	/// </summary>
	public String hostUrl;
	public WebScene nextScene;
	public GameObject screenLoaderPrefab;
	public GameObject coreManagersPrefab;
	/// <summary>
	/// Number of UpdateDownloadProgress calls to wait in WAIT_FOR_MORE before asset progress is
	/// checked; set to 2 on entering that state.
	/// </summary>
	private int updatesCounter = 0;
	/// <summary>
	/// Cache of every requested WebAsset, searched by name in GetWebAsset.
	/// </summary>
	private UnityScript.Lang.Array assets;
	private String nextSceneName;
	/// <summary>
	/// Scene name from before the current request; when it is VillageToonSelect, entering
	/// FADE_IN_TO_LOAD_SCREEN keeps LocalAssets.
	/// </summary>
	private String prevSceneName;
	private FadeScreen fade;
	private LoadSceneState loadSceneState;

	public WebAssetsManager() 
		{
		assets = new UnityScript.Lang.Array();
		}

	public static WebAssetsManager Get()
		{
		return WebAssetsManager.manager;
		}

	public static void Set(WebAssetsManager unique)
		{
		WebAssetsManager.manager = unique;
		}

	/// <summary>
	/// Creates an instance only when the slot is empty; a later Set still replaces it.
	/// </summary>
	public static WebAssetsManager CreateSingleton()
		{
		if ( RuntimeServices.EqualityOperator( WebAssetsManager.manager, null ) ) {
			WebAssetsManager.manager = new WebAssetsManager();
		}
		return WebAssetsManager.manager;
		}

	/// <summary>
	/// Returns the first cached asset with a matching name and ignores type, so two requests for
	/// one url share a single download. Otherwise it starts a new download and caches it. The
	/// search is linear in the cache size.
	/// </summary>
	public virtual WebAsset GetWebAsset( String assetName, AssetType type )
		{
		foreach ( WebAsset asset in assets )
			{
			if ( asset.GetName() == assetName )
				{
				return asset;
				}
			}
		WebAsset newAsset = new WebAsset();
		newAsset.StartDownloading( assetName, type );
		assets.push( newAsset );
		return newAsset;
		}

	private bool CheckLoadSceneState( LoadSceneState stateToCheck )
		{
			return this.loadSceneState == stateToCheck;
		}

	/// <summary>
	/// Averages progress over assets that are still downloading; finished ones drop out of the
	/// average. Example: two active downloads at 0.2 and 0.6 give 0.4. With none active it returns
	/// 1, which UpdateDownloadProgress reads as all done.
	/// </summary>
	public virtual float GetAssetsDownLoadProgress()
		{
		int activeDownloads = 0;
		float totalProgress = 0;
		foreach ( WebAsset asset in assets )
			{
			if ( asset.IsDownloading() )
				{
				activeDownloads++;
				totalProgress += asset.GetProgress();
				}
			}
		if ( activeDownloads != 0 )
			{
			return totalProgress / activeDownloads;
			}
		return 1;
		}

	/// <summary>
	/// Unloads each cached asset but leaves the entries in the list; always returns 0.
	/// </summary>
	public virtual float UnloadAllAssets()
		{
		foreach ( WebAsset asset in assets )
			{
			asset.Unload();
			}
		return 0;
		}

	/// <summary>
	/// Starts the fade out; when it ends, UpdateDownloadProgress moves to NEW_SCENE_INITIALIZATION.
	/// </summary>
	public virtual void ChangeToNextScene()
		{
		this.ChangeLoadSceneState( LoadSceneState.FADE_OUT_TO_NEXT_SCENE );
		}

	public virtual void StartDownloadingNextScene()
		{
		// This is a relative path because WebScene.Load puts hostUrl in front. Example: for a
		// scene named Level1 the request is hostUrl + "scenes/Level1.unity3d".
		nextScene.url = "scenes/" + nextSceneName + ".unity3d";
		nextScene.Load();
		}

	public virtual float GetDownloadProgress()
		{
		// States with an integer value of 1 or less report 0. In later states, the scene's own
		// progress is shown while it is still loading, and after that (or when nextScene is null)
		// the average of the cached assets.
		if ( (int)this.loadSceneState > 1 )
			{
			var nextSceneIsDownloading = nextScene != null && !nextScene.IsDone();
			return ( nextSceneIsDownloading ? nextScene.GetProgress() : GetAssetsDownLoadProgress() );
			}
		return 0;
		}

	/// <summary>
	/// Records the previous and next scene, prepares music for QuestSystem.lastAskedScene_World and
	/// picks the first state. World 0 prepares village or broken-village music plus boss music.
	/// Worlds 1 to 6 prepare their own tracks and pass level to DungeonSelector. Any other index
	/// prepares ToonSelect music and sets comingFromToonSelect.
	/// </summary>
	public virtual void DownloadAndStartNextScene( String sceneName, int level )
		{
			this.prevSceneName = this.nextSceneName;
			this.nextSceneName = sceneName;
			var dungeonIndex = QuestSystem.lastAskedScene_World;
			if ( dungeonIndex == 0 )
				{
				if ( QuestSystem.getSceneName( QuestSystem.lastAskedScene_World, QuestSystem.GetDestroyVillage() ) == "Village_broken" )
					{
					AudioManager.Get().PrepareMusic( MusicLibrary.InGameVillageBroken );
					AudioManager.Get().PrepareMusic( MusicLibrary.InGameVillageBroken );
					}
				else
					{
					AudioManager.Get().PrepareMusic( MusicLibrary.InGameVillage );
					AudioManager.Get().PrepareMusic( MusicLibrary.AmbientVillage );
					}
				AudioManager.Get().PrepareMusic( MusicLibrary.InGameBoss );
				}
			else
				{
				if ( dungeonIndex == 1 )
					{
					AudioManager.Get().PrepareMusic( MusicLibrary.InGameCryptIntro );
					AudioManager.Get().PrepareMusic( MusicLibrary.InGameCryptLoop );
					AudioManager.Get().PrepareMusic( MusicLibrary.AmbientCrypt );
					DungeonSelector.SetNextLevel( level );
					}
				else
					{
					if ( dungeonIndex == 2 )
						{
						AudioManager.Get().PrepareMusic( MusicLibrary.InGameHotPitsIntro );
						AudioManager.Get().PrepareMusic( MusicLibrary.InGameHotPitsLoop );
						AudioManager.Get().PrepareMusic( MusicLibrary.AmbientHotPitsNeed );
						DungeonSelector.SetNextLevel( level );
						}
					else
						{
						if ( dungeonIndex == 3 )
							{
							AudioManager.Get().PrepareMusic( MusicLibrary.InGameIceCavesIntro );
							AudioManager.Get().PrepareMusic( MusicLibrary.InGameIceCavesLoop );
							AudioManager.Get().PrepareMusic( MusicLibrary.AmbientIceCaves );
							DungeonSelector.SetNextLevel( level );
							}
						else
							{
							if ( dungeonIndex == 4 )
								{
								AudioManager.Get().PrepareMusic( MusicLibrary.InGameSwampIntro );
								AudioManager.Get().PrepareMusic( MusicLibrary.InGameSwampLoop );
								AudioManager.Get().PrepareMusic( MusicLibrary.AmbientSwamp );
								DungeonSelector.SetNextLevel( level );
								}
							else
								{
								if ( dungeonIndex == 5 )
									{
									AudioManager.Get().PrepareMusic( MusicLibrary.InGameScovilleIntro );
									AudioManager.Get().PrepareMusic( MusicLibrary.InGameScovilleLoop );
									AudioManager.Get().PrepareMusic( MusicLibrary.AmbientScoville );
									DungeonSelector.SetNextLevel( level );
									}
								else
									{
									if ( dungeonIndex == 6 )
										{
										AudioManager.Get().PrepareMusic( MusicLibrary.InGameNewPort );
										AudioManager.Get().PrepareMusic( MusicLibrary.AmbientNewPort );
										DungeonSelector.SetNextLevel( level );
										}
									else
										{
										AudioManager.Get().PrepareMusic( MusicLibrary.ToonSelect );
										QuestSystem.comingFromToonSelect = true;
										}
									}
								}
							}
						}
					}
				}
			// If a LocalAssets object exists, the path starts with a fade out. Otherwise, a level
			// that Application.CanStreamedLevelBeLoaded reports as available goes straight to
			// initialization, and any other level gets the load screen so it can be downloaded.
			if ( GameObject.Find( "LocalAssets" ) != null )
				{
				this.ChangeLoadSceneState( LoadSceneState.FADE_OUT_TO_LOAD_SCREEN );
				}
			else
				{
				if ( Application.CanStreamedLevelBeLoaded( nextSceneName ) )
					{
					this.ChangeLoadSceneState( LoadSceneState.NEW_SCENE_INITIALIZATION );
					}
				else
					{
					this.ChangeLoadSceneState( LoadSceneState.FADE_IN_TO_LOAD_SCREEN );
					}
				}
		}

	/// <summary>
	/// Runs the entry actions of nextState first and stores it last, so loadSceneState still holds
	/// the old value while those actions run. States with no entry action here, such as SCENE_RUN,
	/// are only stored.
	/// </summary>
	private void ChangeLoadSceneState( LoadSceneState nextState )
		{
			if ( nextState == LoadSceneState.FADE_OUT_TO_LOAD_SCREEN )
				{
				FadeScreen.DefaultFadeOut();
				AudioManager.Get().StopMusic();
				AudioManager.Get().StopAmbient();
				}
			else
				{
				if ( nextState == LoadSceneState.FADE_IN_TO_LOAD_SCREEN )
					{
					// Named LoadScreen so that NEW_SCENE_INITIALIZATION can find and destroy it by
					// name.
					var loadScreen = ( (GameObject)GameObject.Instantiate( screenLoaderPrefab, Vector3.zero, Quaternion.identity ) );
					loadScreen.transform.name = "LoadScreen";
					loadScreen.transform.parent = null;
					loadScreen.transform.localPosition = Vector3.zero;
					loadScreen.transform.localRotation = Quaternion.identity;
					loadScreen.SetActiveRecursively( true );
					if ( prevSceneName != "VillageToonSelect" )
						{
						this.DestroyGameObject( "LocalAssets" );
						}
					FadeScreen.DefaultFadeIn();
					}
				else
					{
					if ( nextState == LoadSceneState.WAIT_FOR_MORE )
						{
						// The same UpdateDownloadProgress call also decrements the counter, so
						// asset progress is first checked two calls after this state is entered.
						updatesCounter = 2;
						}
					else
						{

						if (nextState == LoadSceneState.DOWNLOADING_SCENE)
							Get().StartDownloadingNextScene();
						else 
							if ( nextState == LoadSceneState.FADE_OUT_TO_NEXT_SCENE )
								{
								FadeScreen.DefaultFadeOut();
								}
							else
								{
								if ( nextState == LoadSceneState.NEW_SCENE_INITIALIZATION )
									{
									// The load screen and the old LocalAssets are destroyed before
									// the next scene is loaded additively.
									this.DestroyGameObject( "LocalAssets" );
									this.DestroyGameObject( "LoadScreen" );
									this.InitializeNextScene();
									} 
								else
									{
									if ( nextState == LoadSceneState.FADE_IN_TO_NEXT_SCENE )
										{
										FadeScreen.DefaultFadeIn();
										}
									}
							}
						}
					}

				}
			this.loadSceneState = nextState;
		}

	/// <summary>
	/// Expected to be called repeatedly. Each call polls the next scene and every cached asset and
	/// handles the download and wait states. If the current fade has ended, it then makes at most
	/// one fade-driven transition.
	/// </summary>
	public virtual void UpdateDownloadProgress()
		{


		if ( nextScene != null && nextScene.IsDownloading() )
			{
			nextScene.UpdateDownloadProgress();
			}


		foreach ( WebAsset asset in assets )
			{
			asset.UpdateDownloadProgress();
			}



		// The scene has finished (WebScene also sets done on error) while in DOWNLOADING_SCENE, so
		// move on to the short wait.
		if ( nextScene != null && nextScene.IsDone() && this.CheckLoadSceneState( LoadSceneState.DOWNLOADING_SCENE ) )
			{
			this.ChangeLoadSceneState( LoadSceneState.WAIT_FOR_MORE );
			}
		// Example: entering with the counter at 2 leaves 1 after this call and 0 after the next,
		// and the call after that checks the assets.
		if ( this.CheckLoadSceneState( LoadSceneState.WAIT_FOR_MORE ) )
			{
			if ( updatesCounter > 0 )
				{
				updatesCounter--;
				}
			else
				{
				// Waits until GetAssetsDownLoadProgress reports 1, which includes the case of no
				// active downloads.
				if ( GetAssetsDownLoadProgress() == 1 )
					{
					this.ChangeToNextScene();
					}
				}
			}
			EntityManager manager = EntityManager.getManager();
			// Transitions that wait for the fade to end; the else chain allows only one per call.
			if ( FadeScreen.isEnded() )
				{
				if ( this.CheckLoadSceneState( LoadSceneState.FADE_OUT_TO_LOAD_SCREEN ) )
					{
					// Unity's implicit bool test skips a missing or destroyed manager.
					if ( manager  )
						{
						manager.OnLevelFinish();
						}
					MiniMap.ReadyForThis = false;
					// Makes the same choice as DownloadAndStartNextScene, now that the fade out is
					// over.
					if ( Application.CanStreamedLevelBeLoaded( nextSceneName ) )
						{
						this.ChangeLoadSceneState( LoadSceneState.NEW_SCENE_INITIALIZATION );
						}
					else
						{
						this.ChangeLoadSceneState( LoadSceneState.FADE_IN_TO_LOAD_SCREEN );
						}
					}
				else
					{				
					if ( this.CheckLoadSceneState( LoadSceneState.FADE_IN_TO_LOAD_SCREEN ) )
						{
						this.ChangeLoadSceneState( LoadSceneState.DOWNLOADING_SCENE );
						}
					else
						{
						if ( this.CheckLoadSceneState( LoadSceneState.FADE_OUT_TO_NEXT_SCENE ) )
							{
							this.ChangeLoadSceneState( LoadSceneState.NEW_SCENE_INITIALIZATION );
							}
						else
							{
							if ( this.CheckLoadSceneState( LoadSceneState.NEW_SCENE_INITIALIZATION ) )
								{

								// Waits for the level generator only when one exists.
								if(!Generator.Existe() || Generator.EstaTodoListo())
									{
									this.ChangeLoadSceneState( LoadSceneState.FADE_IN_TO_NEXT_SCENE );
									}
								}
							else
								{
								if ( this.CheckLoadSceneState( LoadSceneState.FADE_IN_TO_NEXT_SCENE ) )
									{

									if ( manager )
										{
										manager.OnLevelWasLoadedFadeFinished();
										}
										this.CheckAndPlayMusic();
									this.ChangeLoadSceneState( LoadSceneState.SCENE_RUN );
									}
								}
							}
						}
					}	
				}	
		
		}

	/// <summary>
	/// Picks main, loading and ambient tracks for the current world, following the same choices as
	/// DownloadAndStartNextScene. It plays them only when no music is already playing. The broken
	/// village and unknown worlds keep ambient at None.
	/// </summary>
	private void CheckAndPlayMusic()
		{
		MusicLibrary mainTheme = MusicLibrary.None;
		MusicLibrary onLoadingTheme = MusicLibrary.None;
		MusicLibrary ambientTheme = MusicLibrary.None;
		var dungeonIndex = QuestSystem.lastAskedScene_World;
		if ( dungeonIndex == 0 )
			{
			if ( QuestSystem.getSceneName( QuestSystem.lastAskedScene_World, QuestSystem.GetDestroyVillage() ) == "Village_broken" )
				{
				mainTheme = MusicLibrary.InGameVillageBroken;
				onLoadingTheme = MusicLibrary.InGameVillageBroken;
				}
			else
				{
				mainTheme = MusicLibrary.InGameVillage;
				onLoadingTheme = MusicLibrary.InGameVillage;
				ambientTheme = MusicLibrary.AmbientVillage;
				}
		}
		else
			{
			if ( dungeonIndex == 1 )
				{
				mainTheme = MusicLibrary.InGameCryptIntro;
				onLoadingTheme = MusicLibrary.InGameCryptLoop;
				ambientTheme = MusicLibrary.AmbientCrypt;
				}
			else
				{
				if ( dungeonIndex == 2 )
					{
					mainTheme = MusicLibrary.InGameHotPitsIntro;
					onLoadingTheme = MusicLibrary.InGameHotPitsLoop;
					ambientTheme = MusicLibrary.AmbientHotPitsNeed;
					}
				else
					{
					if ( dungeonIndex == 3 )
						{
						mainTheme = MusicLibrary.InGameIceCavesIntro;
						onLoadingTheme = MusicLibrary.InGameIceCavesLoop;
						ambientTheme = MusicLibrary.AmbientIceCaves;
						}
					else
						{
						if ( dungeonIndex == 4 )
							{
							mainTheme = MusicLibrary.InGameSwampIntro;
							onLoadingTheme = MusicLibrary.InGameSwampLoop;
							ambientTheme = MusicLibrary.AmbientSwamp;
							}
						else
							{
							if ( dungeonIndex == 5 )
								{
								mainTheme = MusicLibrary.InGameScovilleIntro;
								onLoadingTheme = MusicLibrary.InGameScovilleLoop;
								ambientTheme = MusicLibrary.AmbientScoville;
								}
							else
								{
								if ( dungeonIndex == 6 )
									{
									mainTheme = MusicLibrary.InGameNewPort;
									onLoadingTheme = MusicLibrary.InGameNewPort;
									ambientTheme = MusicLibrary.AmbientNewPort;
									}
								else
									{
									mainTheme = MusicLibrary.ToonSelect;
									onLoadingTheme = MusicLibrary.ToonSelect;
									}
								}
							}
						}
					}
				}
		}
		if ( !AudioManager.Get().SomeMusicIsPlaying() )
			{
			AudioManager.Get().PlayMusic( mainTheme, onLoadingTheme );
			AudioManager.Get().PlayAmbient( ambientTheme );
			}
		}

	public virtual String GetNextSceneName()
		{
		return nextSceneName;
		}

	/// <summary>
	/// Returns the same field as GetNextSceneName.
	/// </summary>
	public virtual String GetSceneName()
		{
		return nextSceneName;
		}

	/// <summary>
	/// IsDownloading and IsDownloadOK split the states at integer value 5, so exactly one of them
	/// is true.
	/// </summary>
	public virtual bool IsDownloading()
		{
		return (int)loadSceneState < 5;
		}

	public virtual bool IsDownloadOK()
		{
		return (int)loadSceneState >= 5;
		}

	/// <summary>
	/// Creates the Core managers object from its prefab when none exists, except for
	/// VillageToonSelect. It then loads the scene additively so existing objects remain, and
	/// notifies the EntityManager.
	/// </summary>
	private void InitializeNextScene()
		{
		var coreObj = GameObject.Find( "Core" );
		if ( coreObj == null && nextSceneName != "VillageToonSelect" )
			{
			var core = ( (GameObject)GameObject.Instantiate( coreManagersPrefab, Vector3.zero, Quaternion.identity ) );
			core.transform.name = "Core";
			core.transform.parent = null;
			core.transform.localPosition = Vector3.zero;
			core.transform.localRotation = Quaternion.identity;
			core.SetActiveRecursively( true );
			}
		Application.LoadLevelAdditive( nextSceneName );
		EntityManager manager = EntityManager.getManager();
		if ( manager  )
			{
			manager.OnLevelWasLoaded();
			}
		
		}
		
	/// <summary>
	/// Does nothing when no object has that name; Unity's Destroy takes effect at the end of the
	/// frame.
	/// </summary>
	public virtual void DestroyGameObject( String goName )
		{
		var objectToKill = GameObject.Find( goName );
		if ( objectToKill )
			{
			GameObject.Destroy( objectToKill );
			}
		}
	}
