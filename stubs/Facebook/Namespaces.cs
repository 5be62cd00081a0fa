// Stand-in for namespaces that the game's scripts import and take nothing from (Facebook SDK's
// MiniJSON, the DC plugins): declared empty.
namespace Facebook.MiniJSON { class Unused { } }
namespace DC.InSFS { class Unused { } }
namespace DC.FennoMex { class Unused { } }
