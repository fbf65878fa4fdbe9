/*
 * Keeps an integer energy counter. Start copies the inspector value energy into energyCurrent.
 * SustractEnergy returns true once the counter is at zero or below. AddEnergy returns true once it
 * reaches energyMax, and clamps it to the maximum only when restrictEnergyMax is set. Example:
 * with max 5 and current 4, adding 3 gives 7, returns true, and becomes 5 only if restricted.
 */
using UnityEngine;


[System.Serializable]
public class EnergySystem : MonoBehaviour {
	public int energy = 1;
	public int energyMax = 1;
	public bool restrictEnergyMax=false;

     private EntityMain entityMain;

     private int energyCurrent;

public	virtual void Start () {
		SetEnergy(energy);
	}

public	virtual void SetEnergy(object newEnergy) {
		// Takes any value that Convert.ToInt32 accepts.
		energyCurrent = System.Convert.ToInt32(newEnergy);
	}

public	virtual bool SustractEnergy(int points) {
		SetEnergy(energyCurrent - points);
		if(EnergyOff())
			return true;
		return false;
	}
	
public	virtual bool AddEnergy(int points){
		SetEnergy(energyCurrent + points);
		if(EnergyAtMax()){
			if(restrictEnergyMax && energyCurrent > energyMax)
				SetEnergy(energyMax);
			return true;
		}
		return false;
	}
	
public	virtual bool EnergyOn() {
		return energyCurrent > 0;
	}
	
public	virtual bool EnergyOff() {
		return !EnergyOn();
	}
	
public	virtual bool EnergyAtMax() {
		return energyCurrent >= energyMax;
	}
}
