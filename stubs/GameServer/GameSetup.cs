// Game server stand-in: the one entry point that starts the server with the game's zones ("Signup",
// "Roullete"), its table extension ("brinenix.RoomExtension") and the tables read from server.json.
using System;
using System.IO;

namespace GameServer
{
	public static class GameSetup
	{
		/// <summary>The tables of the server started last.</summary>
		public static GameData Data;

		/// <summary>Starts the server at host:port on the game's clock (simulated seconds), with the data file (default: server.json beside this assembly).</summary>
		public static Server Start (string host, int port, Func<float> clock, string dataFile = null)
		{
			var db = Data = new GameData (dataFile ?? Path.Combine (AppContext.BaseDirectory, "server.json"));
			var server = Server.Start (host, port);
			server.Clock = clock ?? server.Clock;
			server.AddZone ("Signup", new SignupExtension (db));
			server.AddZone ("Roullete", new GameZoneExtension (db));
			server.RoomExtensions ["brinenix.RoomExtension"] = () => new TableExtension (db);
			return server;
		}
	}
}
