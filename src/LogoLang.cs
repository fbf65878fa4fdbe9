using System;
using UnityEngine;
[Serializable]
public class LogoLang : MonoBehaviour {

	public Material[] logos = null;
	// Use this for initialization
	void  Start (){
		MeshRenderer meshRenderer = (MeshRenderer) GetComponent( typeof (MeshRenderer));
		meshRenderer.material = logos[TextManager.Get().GetLanguage()];
	}
	
	// Update is called once per frame
	void  Update (){

	}
}
