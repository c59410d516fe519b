using UnityEngine;

/// <summary>
/// The debug log
/// </summary>
public class DebugManager {

    public static void add(string _text) {
        Debug.Log("[debug] " + _text);
    }
}
