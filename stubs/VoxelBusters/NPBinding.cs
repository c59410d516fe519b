// Stand-in for the VoxelBusters native plug-ins (device services): Twitter, network connectivity,
// game services (sign-in, achievements, leaderboard) and a cloud key-value store kept in a folder.
// The public fields are what a user or the device answers; by default the flows go through.
using System;
using System.IO;
using UnityEngine;

namespace VoxelBusters.NativePlugins {
	public static class NPBinding {
		public static Twitter Twitter;
		public static NetworkConnectivity NetworkConnectivity;
		public static GameServices GameServices;
		public static CloudServices CloudServices;

		static NPBinding() {
			reset();
		}

		internal static void reset() {
			Twitter = new Twitter();
			NetworkConnectivity = new NetworkConnectivity();
			GameServices = new GameServices();
			CloudServices = new CloudServices();
		}
	}

	public class NetworkConnectivity {
		public bool isOffline;

		public bool IsConnected { get { return !isOffline; } }
	}

	public enum eTwitterComposerResult { CANCELLED, DONE }

	public class TwitterSession { }

	public class Twitter {
		// What the user does in the tweet composer.
		public eTwitterComposerResult composerAnswer = eTwitterComposerResult.DONE;
		private bool loggedIn;

		public bool Initialise() {
			return true;
		}

		public bool IsLoggedIn() {
			return loggedIn;
		}

		public void Login(Action<TwitterSession, string> _onFinished) {
			loggedIn = NPBinding.NetworkConnectivity.IsConnected;
			_onFinished(loggedIn ? new TwitterSession() : null, loggedIn ? null : "no connection");
		}

		public void ShowTweetComposerWithImage(string _text, Texture2D _image, Action<eTwitterComposerResult> _onFinished) {
			string image = _image == null ? "no image" : "a " + _image.width + "x" + _image.height + " image";
			Debug.Log("(Twitter) tweet \"" + _text + "\" with " + image + ": " + composerAnswer);
			_onFinished(composerAnswer);
		}
	}

	public class GameServices {
		// The user refuses to sign in.
		public bool refuseSignIn;
		private bool signedIn;

		public bool IsSignedIn() {
			return signedIn;
		}

		public void SignIn(Action<bool> _onFinished) {
			signedIn = !refuseSignIn;
			_onFinished(signedIn);
		}

		public void ShowAchievementsUI() {
			Debug.Log("(game services) the achievements UI is open");
		}

		public void ShowLeaderboardUI() {
			Debug.Log("(game services) the leaderboard UI is open");
		}
	}

	public class CloudServices {
		// The setting: the store's folder, from CLOUD_DIR in the environment, else cloud.
		public static string folder = Environment.GetEnvironmentVariable("CLOUD_DIR") ?? "cloud";

		public void Save(string _key, string _data, Action<bool> _onFinished) {
			bool saved = true;
			try {
				Directory.CreateDirectory(folder);
				File.WriteAllText(Path.Combine(folder, _key), _data);
			} catch (Exception) {
				saved = false;
			}
			_onFinished(saved);
		}

		// Hands on null when nothing is stored under the key.
		public void Load(string _key, Action<string> _onFinished) {
			string file = Path.Combine(folder, _key);
			_onFinished(File.Exists(file) ? File.ReadAllText(file) : null);
		}
	}
}
