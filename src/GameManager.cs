using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start, its states and their scenes, the focus of the pop-ups, the message pop-up
/// and the player's saved gold and progress.
/// </summary>
public class GameManager : MonoBehaviour {

    public static GameManager instance;

    public enum STATE { title, selectHero, upgrade, result, colosseum, raid, credits_fromTitle }
    public enum UI_FOCUS { none, cover, popupCloud, popupCoupon, popupPost_ask, popupPost_facebook, popupPost_auto }

    // The heroes named at entries 71-99 of the text table; their progress is saved under these keys.
    public const int HERO_COUNT = 29;
    public const string KEY_HERO_UNLOCKED = "heroUnlocked_";
    public const string KEY_HERO_STAGE = "heroStage_";
    // The stage that a hero must have cleared for the raid (entry 405).
    private const int STAGE_RAID = 40;

    // One scene object for each STATE, in its order.
    [SerializeField]
    private GameObject[] goScenes;
    [SerializeField]
    private GameObject goMessagePopup;
    [SerializeField]
    private Text txtMessagePopup;
    [SerializeField]
    private GameObject goCover;

    public string snsLink;

    [HideInInspector]
    public STATE state;
    [HideInInspector]
    public float gold;
    [HideInInspector]
    public int lastStage;
    [HideInInspector]
    public bool isPaused;
    [HideInInspector]
    public bool isGstarCouponUsed;

    private Stack<UI_FOCUS> focus = new Stack<UI_FOCUS>();
    private int countMessage;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        instance = this;
    }

    void Start() {
        loadPlayerStat();
        Player.instance.loadEtc();
        setState(STATE.title);
        StartCoroutine(FacebookManager.instance.init());
    }

    /// <summary>
    /// Shows the state's scene object and hides the others
    /// </summary>
    public void setState(STATE _state) {
        state = _state;
        for (int i = 0; i < goScenes.Length; i++) {
            goScenes[i].SetActive(i == (int)_state);
        }

        if (_state == STATE.title) {
            TitleScene.instance.init();
        }
    }

    // The focused UI is the last one taken; callers take and release in pairs.
    public void takeFocus(UI_FOCUS _focus) {
        focus.Push(_focus);
    }

    public void releaseFocus() {
        if (focus.Count > 0) {
            focus.Pop();
        }
    }

    public UI_FOCUS getFocusedUI() {
        return focus.Count > 0 ? focus.Peek() : UI_FOCUS.none;
    }

    public void showMessagePopup(string _text, float _seconds) {
        txtMessagePopup.text = _text;
        goMessagePopup.SetActive(true);
        goMessagePopup.transform.SetAsLastSibling();
        countMessage++;
        StartCoroutine(coHideMessagePopup(countMessage, _seconds));
    }

    // A newer message keeps the pop-up open for its own time.
    IEnumerator coHideMessagePopup(int _count, float _seconds) {
        yield return new WaitForSeconds(_seconds);
        if (_count == countMessage) {
            goMessagePopup.SetActive(false);
        }
    }

    public void showCover() {
        goCover.SetActive(true);
        goCover.transform.SetAsLastSibling();
    }

    public void hideCover() {
        goCover.SetActive(false);
    }

    // 1000 -> "1,000"
    public string numString(float _number) {
        return _number.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public void loadPlayerStat() {
        gold = PlayerPrefs.GetFloat("gold");
        lastStage = PlayerPrefs.GetInt("lastStage");
        isGstarCouponUsed = PlayerPrefs.GetInt("isGstarCouponUsed") == 1;
    }

    public void setPlayerStat() {
        PlayerPrefs.SetFloat("gold", gold);
        PlayerPrefs.SetInt("lastStage", lastStage);
        PlayerPrefs.SetInt("isGstarCouponUsed", isGstarCouponUsed ? 1 : 0);
    }

    public void onPause() {
        isPaused = !isPaused;
    }

    public int getCountUnlockedHeroes() {
        return countHeroes(0);
    }

    public int getCountUnlockedHeroesCleared() {
        return countHeroes(STAGE_RAID);
    }

    // Unlocked heroes that have cleared the stage
    private int countHeroes(int _stage) {
        int count = 0;
        for (int i = 0; i < HERO_COUNT; i++) {
            if (PlayerPrefs.GetInt(KEY_HERO_UNLOCKED + i) == 1 && PlayerPrefs.GetInt(KEY_HERO_STAGE + i) >= _stage) {
                count++;
            }
        }
        return count;
    }
}
