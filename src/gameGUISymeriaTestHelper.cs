/*
 * On Awake, registers myPlayer with PlayerController. This comes before CameraMatrix's Start reads
 * it through getPlayer.
 */
using UnityEngine;

[System.Serializable]
public class gameGUISymeriaTestHelper : MonoBehaviour {
public GameObject myPlayer;
public virtual void Awake () {
	PlayerController.setPlayer(myPlayer);
}

}
