// Stand-in for a namespace that the game's scripts import and take nothing from (Facebook SDK's
// MiniJSON): declared empty.
namespace Facebook.MiniJSON { class Unused { } }
