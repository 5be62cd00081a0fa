/*
 * Exposes shared sprite collections through static properties that build each collection on first
 * read and return the cached instance afterwards.
 */
using UnityEngine;

public class AssetManager : MonoBehaviour {

	public static GameObject bridge;

	public static void LoadAsset() {
	}

	static SpriteCollection _gamePlaySprite;
	public static SpriteCollection gamePlaySprite
	{
		get {
			if( _gamePlaySprite == null ) {
				_gamePlaySprite = new SpriteCollection("gamePlaySprite");
			}
			return _gamePlaySprite;
		}
	}


	static SpriteCollection _lobbySprite;
	public static SpriteCollection lobbySprite
	{
		get {
			if( _lobbySprite == null ) {
				_lobbySprite = new SpriteCollection("lobby");
			}
			return _lobbySprite;
		}
	}

	static SpriteCollection _shopSprite;
	public static SpriteCollection shopSprite
	{
		get {
			if( _shopSprite == null ) {
				// This property loads the same "lobby" name as lobbySprite but caches the result
				// in its own field, so it is a second, separate instance.
				_shopSprite = new SpriteCollection("lobby");
			}
			return _shopSprite;
		}
	}
}
