// The Messenger rules that the game's scripts rely on (src/Messenger.cs).
using System.Collections.Generic;
using Xunit;

public class MessengerTests
{
	/// <summary>
	/// Records, in order, what each listener heard. A new instance per test starts it empty.
	/// </summary>
	readonly List<string> heard = new List<string> ();

	public MessengerTests ()
	{
		// Messenger is static, so clearing it in the constructor keeps listeners from an earlier
		// test out of this one.
		Messenger.Cleanup ();
	}

	[Fact]
	public void BroadcastReachesTheListenersOfItsSignatureOnly ()
	{
		Messenger.AddListener ("E", () => heard.Add ("none"));
		Messenger.AddListener<string> ("E", s => heard.Add ("string " + s));
		Messenger.AddListener<object> ("E", o => heard.Add ("object"));
		Messenger.AddListener<string, string, string> ("E", (a, b, c) => heard.Add ("three " + a + b + c));
		// A broadcast of one string reaches only the listener of that exact signature, not the
		// object one or the one without arguments. The two-string broadcast has no matching
		// listener and adds nothing.
		Messenger.Broadcast<string> ("E", "x");
		Messenger.Broadcast<string, string> ("E", "a", "b");
		// Type inference picks the three-string overload here.
		Messenger.Broadcast ("E", "a", "b", "c");
		Assert.Equal (new[] { "string x", "three abc" }, heard);
	}

	[Fact]
	public void RemovingAnUnknownListenerIsHarmless ()
	{
		Callback other = () => heard.Add ("other");
		// Each removal here fails to match: an event with no listeners, a delegate never added,
		// and a signature not registered. None may throw or disturb the listener that stays.
		Messenger.RemoveListener ("NONE", other);
		Messenger.AddListener ("E", () => heard.Add ("kept"));
		Messenger.RemoveListener ("E", other);
		Messenger.RemoveListener<int> ("E", i => { });
		Messenger.Broadcast ("E");
		Assert.Equal (new[] { "kept" }, heard);
	}

	[Fact]
	public void AListenerMayRemoveItselfDuringABroadcast ()
	{
		// The variable is declared first so the lambda can refer to itself when it removes itself.
		Callback once = null;
		once = () => { heard.Add ("once"); Messenger.RemoveListener ("E", once); };
		Messenger.AddListener ("E", once);
		Messenger.AddListener ("E", () => heard.Add ("always"));
		Messenger.Broadcast ("E");
		Messenger.Broadcast ("E");
		// Removing itself during the first broadcast does not skip the listener after it, and the
		// second broadcast reaches only the remaining one.
		Assert.Equal (new[] { "once", "always", "always" }, heard);
	}

	[Fact]
	public void CleanupDropsEveryListener ()
	{
		Messenger.AddListener ("E", () => heard.Add ("E"));
		Messenger.AddListener<int> ("F", i => heard.Add ("F"));
		Messenger.Cleanup ();
		Messenger.Broadcast ("E");
		// Inferred as Broadcast<int>, the signature F was registered with.
		Messenger.Broadcast ("F", 1);
		Assert.Empty (heard);
	}
}
