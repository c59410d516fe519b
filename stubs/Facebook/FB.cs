// Stand-in for the Facebook SDK (a sign-in and social service): init and login succeed; a post is
// made only when logged in, and it is printed instead of sent.
using System;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, POST }
}

public class FBResult {
	public readonly string Error;

	public FBResult(string _error) {
		Error = _error;
	}
}

public static class FB {
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action _onInit, Action<bool> _onHideUnity) {
		IsInitialized = true;
		_onInit();
	}

	public static void Login(string _scope, Action<FBResult> _callback) {
		IsLoggedIn = true;
		_callback(new FBResult(null));
	}

	public static void API(string _query, Facebook.HttpMethod _method, Action<FBResult> _callback, WWWForm _form) {
		if (!IsLoggedIn) {
			_callback(new FBResult("not logged in"));
			return;
		}
		string message;
		byte[] image;
		_form.fields.TryGetValue("message", out message);
		_form.files.TryGetValue("image", out image);
		Debug.Log("(Facebook) posted \"" + message + "\" with a " + (image == null ? 0 : image.Length) + "-byte image");
		_callback(new FBResult(null));
	}

	public static class AppEvents {
		public static void LogEvent(string _name) {
			Debug.Log("(Facebook) event " + _name);
		}
	}

	internal static void reset() {
		IsInitialized = false;
		IsLoggedIn = false;
	}
}
