// Game server stand-in: the "Signup" zone's extension (guest login, $SignUp.Submit, $SignUp.Recover).
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
	public class SignupExtension : Extension
	{
		readonly GameData db;

		public SignupExtension (GameData db) { this.db = db; }

		/// <summary>The sign-up zone takes everyone as a guest.</summary>
		public override string Login (ServerUser user, string name, string password) { return null; }

		public override void HandleRequest (string cmd, ServerUser sender, ISFSObject d)
		{
			switch (cmd) {
			case "LOAD_SERVER_SETTING": // Connecter asks after any login, this zone's too (Facebook sign-up)
				Send (cmd, Sfs.Obj ("data", db.List ("settings")), sender);
				break;
			case "$SignUp.Submit":
				Submit (sender, d);
				break;
			case "$SignUp.Recover":
				string name = d.GetUtfString ("display_name") ?? string.Empty;
				var a = db.Accounts.FirstOrDefault (x => x.DisplayName == name || (x.Email ?? "").Split ('@') [0] == name);
				Send (cmd, a == null ? Sfs.Obj ("errorMessage", "No account is registered as " + name) : Sfs.Obj ("success", true), sender);
				break;
			}
		}

		void Submit (ServerUser sender, ISFSObject d)
		{
			string email = d.GetUtfString ("email") ?? string.Empty, fbuid = d.GetUtfString ("fbuid");
			string error = (email.Length == 0 && string.IsNullOrEmpty (fbuid)) || string.IsNullOrEmpty (d.GetUtfString ("password")) ? "E-mail and password are required"
				: email.Length > 0 && db.Accounts.Any (a => a.Email == email) ? "The e-mail " + email + " is already registered"
				: !string.IsNullOrEmpty (fbuid) && db.Accounts.Any (a => a.Fbuid == fbuid) ? "This Facebook account is already registered" : null;
			if (error != null) {
				Send ("$SignUp.Submit", Sfs.Obj ("errorMessage", error), sender);
				return;
			}
			var acc = new Account {
				Id = db.NewAccountId (), Email = email, Password = d.GetUtfString ("password"), Fbuid = fbuid ?? string.Empty,
				DisplayName = d.GetUtfString ("display_name") ?? email.Split ('@') [0], Avatar = d.GetUtfString ("avatar") ?? string.Empty,
				DeviceId = d.GetUtfString ("device_id"), DateStamp = d.GetUtfString ("datestamp"), RegisterBy = d.GetUtfString ("register_by") ?? "normal",
				Status = d.GetInt ("status"), ItemInUse = -1
			}; // a new account starts empty: its first login brings the new-member login reward (UPDATE_REWARD_CHIP)
			db.Accounts.Add (acc);
			// A Facebook friend who joins earns the players that invited them the invite reward (gold).
			int reward = db.Value ("facebook_invite_reward");
			foreach (var inv in db.Invites.Where (i => fbuid != null && i.Value.Contains (fbuid))) {
				var inviter = db.Find (inv.Key);
				if (inviter == null)
					continue;
				inviter.Waiting.Add (new[] { 1, reward });
				db.Records.Add (new GameRecord { Id = db.NextId (), UserId = inviter.Id, IsGold = 1, Bet = reward, FromId = acc.Id, Referral = true, Time = GameData.Now () });
			}
			Send ("WELDENIA_SIGNUP_COMPLETE", Sfs.Obj ("success", true), sender);
		}
	}
}
