// Stand-in for the Google Play Games plug-in: the engine's local platform under the Play Games name, which signs a local user in, keeps reported scores and achievements in memory, and whose screens print them.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : Local {
		public static PlayGamesPlatform Instance { get; private set; }

		PlayGamesPlatform() : base("Play Games") { }

		/// <summary>Makes an instance the active social platform.</summary>
		public static PlayGamesPlatform Activate() {
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}
	}
}
