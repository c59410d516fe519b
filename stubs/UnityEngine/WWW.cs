// Stand-in for Unity's WWWForm and WWW: a form of fields and files, and a real HTTP request.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine {
	public class WWWForm {
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		public void AddField(string _name, string _value) {
			fields[_name] = _value;
		}

		public void AddBinaryData(string _name, byte[] _data, string _fileName) {
			files[_name] = _data;
		}
	}

	// Posts the form's fields (URL-encoded; its files are not sent). Unlike Unity's, the request has
	// finished when the constructor returns, so a coroutine that yields it goes on next frame.
	public class WWW {
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string text = string.Empty;
		public readonly string error;

		public WWW(string _url, WWWForm _form) {
			try {
				HttpResponseMessage response = client.PostAsync(_url, new FormUrlEncodedContent(_form.fields)).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}
	}
}
