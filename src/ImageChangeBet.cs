/*
 * Re-skins the bet UI images from the lobby sprite collection each time the object is enabled,
 * choosing the chip or gold variant.
 */
using UnityEngine;
using UnityEngine.UI;
using CurrencyData;
public class ImageChangeBet : MonoBehaviour {
	
	public Sprite[] spriteBetChip;
	public Sprite[] spriteBetLine;
	public Sprite[] spriteBetBg;
	public Image[] imgLine;
	public Image[] imgChip;
	public Image imgBetMode;
	private int index;
	public static ImageChangeBet instance;
	/// <summary>
	/// This field is resolved when the component instance is constructed, so the lobby collection
	/// gets built then if it does not exist yet.
	/// </summary>
	SpriteCollection sprites = AssetManager.lobbySprite;

	void Awake()
	{
		instance=this;
	}

	public void ChangeImage()
	{
	}

	void OnEnable()
	{
		// Index 0 means CHIP and 1 means any other currency; for GOLD the line sprite becomes
		// "bet_line_1.png".
		index = GameManager.instance.currency == "CHIP" ? 0 : 1;
		foreach(Image image in imgLine)
		{
			image.sprite = sprites.GetSprite("bet_line_" + index + ".png");
		}
		foreach(Image image in imgChip)
		{
			image.sprite = sprites.GetSprite( string.Format("bet_i_{0}.png",index) );
		}
		imgBetMode.sprite = sprites.GetSprite( "bet_bg_" + index + ".png" );
	}
}
