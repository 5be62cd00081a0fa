/// <summary>
/// Runtime-read scene keys for replay, menu, next level, game start, preload and load completion.
/// GAME_START here is "GameStart", which differs from GameEvents.GAME_START.
/// </summary>
public class SceneEvent {
	public static readonly string REPLAY = "Replay";
	public static readonly string TO_MENU = "Tomenu";
	public static readonly string NEXT_LEVEL = "NextLevel";
	public static readonly string GAME_START = "GameStart";
	public static readonly string PRELOAD_SCENE = "PRELOAD_SCENE";
	public static readonly string LOAD_COMPLETE = "LOAD_COMPLETE";

}
