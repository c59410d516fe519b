using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Reports whether the player took up what the game offered
/// </summary>
public class AnalyticsManager : MonoBehaviour {

    public static AnalyticsManager instance;

    public enum INDUCE { shareBossKilled }

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    public void report(INDUCE _induce, bool _isAccepted) {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("accepted", _isAccepted);
        Analytics.CustomEvent("induce_" + _induce, data);
    }
}
