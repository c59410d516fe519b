using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Asks the coupon server about a code
/// </summary>
public class WwwManager : MonoBehaviour {

    public static WwwManager instance;

    // The coupon server's address
    [SerializeField]
    private string couponUrl;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    // The callback gets the server's state (SUCCESS, EXIST, ...) and the coupon's item.
    public void checkCoupon(string _code, Action<string, string> _callback) {
        StartCoroutine(coCheckCoupon(_code, _callback));
    }

    IEnumerator coCheckCoupon(string _code, Action<string, string> _callback) {
        WWWForm form = new WWWForm();
        form.AddField("code", _code);
        WWW www = new WWW(couponUrl, form);
        yield return www;

        // The answer is "STATE,ITEM"
        string[] answer = www.text.Split(',');
        if (!string.IsNullOrEmpty(www.error) || answer.Length != 2) {
            DebugManager.add("WwwManager.checkCoupon : " + www.error);
            _callback("ERROR", string.Empty);
        } else {
            _callback(answer[0], answer[1]);
        }
    }
}
