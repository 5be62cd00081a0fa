/// <summary>
/// Room keys: saving and leaving are constants, while adding and joining are read at run time.
/// </summary>
public class RoomEvents {
	public const string ROOM_DATA_SAVE = "ROOM_DATA_SAVE";
	public const string LEAVE_ROOM = "LEAVE_ROOM";
	public static readonly string ROOM_ADD = "Room_Add";
	public static readonly string ROOM_JOIN = "Room_Join";
	
}
