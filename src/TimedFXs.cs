using System;
using UnityEngine;

// -----------------------------------------------------------------------------------
// Classe que define um lote de efeitos temporizados
// -----------------------------------------------------------------------------------
[Serializable]
public class TimedFXs : MonoBehaviour {
	public virtual void Start () {
	}
}
