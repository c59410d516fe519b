// Stand-in for Unity Analytics: there is no analytics service, so each event is printed.
using System.Collections.Generic;

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string _name, IDictionary<string, object> _data) {
			List<string> values = new List<string>();
			foreach (KeyValuePair<string, object> pair in _data) {
				values.Add(pair.Key + "=" + pair.Value);
			}
			Debug.Log("(analytics) " + _name + " " + string.Join(" ", values.ToArray()));
		}
	}
}
