using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Light))]
public class Noise_light : MonoBehaviour {
	// Calculated value will be between these two
	public float minIntensity = 0.25f;
	public float maxIntensity = 0.5f;

	public float random = 1;

	// Continuously vary intensity between the min and max,
    // using Perlin noise
    public virtual void Update () {
        // Different random values read different rows of the noise, so several lights flicker out
        // of step; the noise is roughly 0 to 1.
        float noise = Mathf.PerlinNoise(random, Time.time);
        light.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
	}
	
	// generate a random number and assign it to random
    public virtual void  Main (){
        random = UnityEngine.Random.Range(0.0f,65535.0f);
    }
}
