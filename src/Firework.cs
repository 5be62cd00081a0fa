/*
 * Drives a firework's particle systems. Update plays the firework sound on frames when the
 * explosion's particle count rises, and the color helpers pick and apply tints.
 */
using UnityEngine;
using System;

public class Firework : MonoBehaviour {

	int speed;
	int numberOfParticles;

	[SerializeField]
	ParticleSystem headParticle;
	[SerializeField]
	ParticleSystem tailParticle;
	[SerializeField]
	ParticleSystem explodeParticle;
	[SerializeField]
	ParticleSystem tailExplode;

	Color color;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	


		// Compares against last frame's count, so new particles trigger the sound. The first frame
		// with any particles also triggers it, because the count starts at 0.
		if (explodeParticle.particleCount > numberOfParticles) {
			SoundManager.Instance.Play (SoundManager.FX_FIREWORK);
		}
		numberOfParticles = explodeParticle.particleCount;
	}

	void SetNewColor(){

		// Integer Random.Range excludes its maximum, so each channel lies in 200–254, and alpha is
		// fully opaque.
		color = new Color32(
			(byte)UnityEngine.Random.Range(200, 255), 
			(byte)UnityEngine.Random.Range(200, 255), 
			(byte)UnityEngine.Random.Range(200, 255),
			255);

		Debug.Log (pastelColors());

		headParticle.startColor = color;
		tailParticle.startColor = color;
		explodeParticle.startColor = color;
		tailExplode.startColor = color;
	}

	string pastelColors(){
	// Each part is a decimal number from 127 to 253; the three are joined after a '#'.
	string s = Convert.ToInt16(Mathf.RoundToInt(UnityEngine.Random.Range(0,127) + 127)).ToString();

		string u = Convert.ToUInt16(Mathf.RoundToInt(UnityEngine.Random.Range(0,127) + 127)).ToString();

		string  d= Convert.ToUInt16(Mathf.RoundToInt(UnityEngine.Random.Range(0,127) + 127)).ToString();

		string n = '#'+s.ToString()+u.ToString()+d.ToString();

		Debug.Log (n);
		Debug.Log (s);
		Debug.Log (u);
		Debug.Log (d);



		return '#'+s.ToString()+u.ToString()+d.ToString();
	}

	public Color32 RandomPastelColor()
	{
		byte r=0;
		byte g=0;
		byte b=200;

		Debug.Log (string.Empty+r+string.Empty+g+string.Empty+b);
		return new Color32(r,g,b,255);


	}

	 Color HexToColor(string hex)
    {
        // Expects six hex digits with no '#', two per channel: "ff8000" gives 255, 128, 0. Fewer
        // than six characters makes Substring throw.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r,g,b, 255 );
    }
}
