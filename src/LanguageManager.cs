using UnityEngine;

/// <summary>
/// The texts of the game. Only the Japanese table (Language_11_Japanese) exists; each key's value
/// is the index of its text in that table.
/// </summary>
public class LanguageManager : MonoBehaviour {

    public static LanguageManager instance;

    // none: the current language
    public enum LANGUAGE { none }

    public enum TEXTKEY {
        hero_name_first = 71,
        popup_shareVictory_message_1 = 237,
        popup_shareVictory_message_2 = 238,
        popup_shareVictory_result_loginFailed = 246,
        popup_shareVictory_result_cancel = 247,
        popup_shareVictory_result_success = 248,
        popup_shareVictory_result_failed = 249,
        popup_shareVictory_result_done = 250,
        popup_shareVictory_twitter_message = 253,
        popup_sharePurchasing_facebook_message_1 = 255,
        popup_sharePurchasing_facebook_message_2 = 256,
        popup_shop_unlimited = 308,
        popup_resultCloud_save_success = 357,
        popup_resultCloud_save_failed = 358,
        popup_resultCloud_load_success = 359,
        popup_resultCloud_load_failed = 360,
        popup_diaGet = 366,
        popup_heartsGet = 367,
        popup_resultCoupon_removeAds = 368,
        popup_resultCoupon_heroUnlocked = 369,
        popup_resultCoupon_failed = 370,
        titleScene_mode_colosseumLocked = 404,
        titleScene_mode_raidLocked = 405,
        popup_starterPack_name_starter = 482,
        popup_starterPack_name_power = 483,
        popup_starterPack_name_unleashed = 484,
        popup_starterPack_purchased = 494
    }

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    public string getText(TEXTKEY _key) {
        return getText(_key, LANGUAGE.none);
    }

    public string getText(TEXTKEY _key, LANGUAGE _language) {
        return Language_11_Japanese.strings[(int)_key];
    }
}
