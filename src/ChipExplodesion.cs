/*
 * At Awake, sets the explosion material's texture: the first texture for CHIP currency, the second
 * for any other currency.
 */
using UnityEngine;

public class ChipExplodesion : MonoBehaviour {
	public Texture[] textureChip;
	public Material mat;
	int texture_id;
	void Awake () {
		texture_id = GameManager.instance.currency == "CHIP" ? 0 : 1;
		Debug.Log ("Material "+mat);
		mat.mainTexture = textureChip [texture_id];
	}
	
}
