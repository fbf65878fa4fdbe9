/*
 * While the player is a guest, retries the login every LoginInverval seconds once paths are
 * loaded. LaunchReady stores the user name. Then, if no FirstLaunchGO is set and the player is no
 * longer a guest, it loads and saves the player and hides the sign-in container.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LoginChecker : MonoBehaviour {
	public string loginURL = "fakelogin.php";
	public string tegId = "guest";
	public bool readyToLaunch;
	[NonSerialized]
	private static LoginChecker instance;
	public GameObject FirstLaunchGO;

	public float LoginInverval = 5;
	/// <summary>
	/// Counts down only while the player is a guest, so the first attempt comes after five seconds
	/// of guest play.
	/// </summary>
	public float LoginTimer = 5;

	public int DoHide = 601;

	public virtual void DoExternalCall ( string responce_func, string request_name, string request_param ) {
		// Calls the hosting page's UnityRequest function with this object's name, the response
		// function name and the request.
		Application.ExternalCall("UnityRequest",gameObject.name, responce_func, request_name, request_param);
	}

	public static LoginChecker getInstance () {
		return instance;
	}

	public virtual void DoLogin () {
		LaunchReady("afakelogin");
	}

	// Function Start
	public virtual void Start () {
		instance = this;
	}
	
	// Function Update
	public virtual void Update () {// Update is called once per frame
		bool isGuest = Persistenciator.IsGuestPlayer();
		if ( isGuest ) {
			LoginTimer -= Time.deltaTime;
			if ( LoginTimer <= 0 && FirstLaunch.Get().pathsLoaded ){
				LoginTimer = LoginInverval;
				DoLogin();
			}
		}
	}

	public virtual void LaunchReady (string _tegId){
		tegId = _tegId;
		WebDebug.Log("LaunchReady(" + tegId + ")");
		readyToLaunch = true;
		Persistenciator.setUSER_NAME(tegId);
		if ( FirstLaunchGO == null && (Persistenciator.getInstance() != null) && !Persistenciator.IsGuestPlayer() ) {
			Persistenciator.getInstance().hardLoad();
			Persistenciator.getInstance().savePlayer();
			// Player control and companions are restored only when the sign-in container was still
			// showing.
			if ( guiRefresher.getGuiRefresher() != null && guiRefresher.getGuiRefresher().signGameContainer.enabled == true ) {
				guiRefresher.getGuiRefresher().signGameContainer.enabled = false;
			
				if (PlayerController.getPlayer() != null && typeof(PlayerController) != null ) {
					(PlayerController.getPlayer().GetComponent(typeof(PlayerController)) as PlayerController).SetControllerOn(true);
				}

				CompanionManager.lockCompanions(false);
			}
		}
	} //method

} //class
