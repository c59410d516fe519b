using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 타이틀 씬 관리
/// </summary>
public class TitleScene : MonoBehaviour {

    public static TitleScene instance;

    private GameManager GM;
    private SoundManager SM;

    [SerializeField]
    private GameObject goGameplay;
    [SerializeField]
    private GameObject goAskCloud;

    [SerializeField]
    private GameObject goAskCoupon;
    [SerializeField]
    private InputField couponInput;

    [HideInInspector]
    public Animation anim;

    bool isPressed_start, isPressed_quit;

    //--------------------------------------------------------------------------------------------
    void Awake() {
        // The most recently awakened TitleScene becomes the static instance.
        instance = this;

        anim = GetComponent<Animation>();
    }

    void Start() {
        // The singletons are read in Start, which Unity calls after the Awake of every object
        // loaded with the scene.
        setup();
    }



    // 초기화 관련 함수
    private void setup() {
        GM = GameManager.instance;
        SM = SoundManager.instance;
    }

    // 타이틀 씬으로 전환 후 준비되는 함수
    public void init() {
        // The start buttons are reset to their Normal animation each time the title is entered,
        // and all popups are hidden.
        transform.FindChild("contents").FindChild("btnStart").FindChild("btnClassic").GetComponent<Animator>().SetTrigger("Normal");
        transform.FindChild("contents").FindChild("btnStart").FindChild("btnColosseum").GetComponent<Animator>().SetTrigger("Normal");
        transform.FindChild("contents").FindChild("btnStart").FindChild("btnRaid").GetComponent<Animator>().SetTrigger("Normal");

        goGameplay.SetActive(false);
        goAskCloud.SetActive(false);
        goAskCoupon.SetActive(false);
    }

    void OnEnable() {
    }

    void Update() {
        // 타이틀 신이 아니면 종료
        if (GM.state != GameManager.STATE.title) {
            return;
        }

        checkInput();

        // 클릭시 넘어감
        if (isPressed_start) {
            onStart();
        }

        // 취소(뒤로가기) 버튼
        if (isPressed_quit) {
            // 기본 상태
            if (GM.getFocusedUI() == GameManager.UI_FOCUS.none) {
                // 일시정지
                if (GameManager.instance.isPaused) {
                    GameManager.instance.onPause();
                }
                // 종료
                else {
                    Application.Quit();
                }
            }
            // 클라우드 불러오기 팝업
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupCloud) {
                onCloudCancel();
            }
            // 쿠폰 팝업
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupCoupon) {
                onCancelAskCoupon();
            }
        }
    }

    /// <summary>
    /// 게임 시작 버튼 누를 때
    /// </summary>
    public void onStart() {
        // Ignores presses once the state has left title, so a second press cannot switch state
        // again.
        if (GM.state != GameManager.STATE.title) {
            return;
        }

        GM.setState(GameManager.STATE.selectHero);
        SM.playSFX(SoundManager.SFX.start);
    }

    /// <summary>
    /// 콜로세움 버튼 누를 때
    /// </summary>
    public void onColosseum() {
        if (GM.state != GameManager.STATE.title) {
            return;
        }

        // 최초 영웅 3명이 해금 되어 있어야 열림
        if (GM.getCountUnlockedHeroes() >= 3) {
            GM.setState(GameManager.STATE.colosseum);
            SM.playSFX(SoundManager.SFX.start);
        }
        // 조건을 만족 못할 시
        else {
            GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.titleScene_mode_colosseumLocked), 2f);
            SM.playSFX(SoundManager.SFX.error);
        }
    }

    /// <summary>
    /// 레이드 버튼 누를 때
    /// </summary>
    public void onRaid() {
        if (GM.state != GameManager.STATE.title) {
            return;
        }

        // 최초 영웅 3명이 해금 되어 있어야 열림
        if (GM.getCountUnlockedHeroesCleared() >= 3) {
            GM.setState(GameManager.STATE.raid);
            SM.playSFX(SoundManager.SFX.start);
        } else {
            GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.titleScene_mode_raidLocked), 2f);
            SM.playSFX(SoundManager.SFX.error);
        }
    }

    /// <summary>
    /// GameCenter 계정 확인 버튼 누를 때
    /// </summary>
    public void onGameplay() {
        // GameCenter 계정 로그인된 상태면
        if (NpManager.instance.checkSignedIn()) {
            // Each press toggles the panel. A failed sign-in leaves it unchanged.
            goGameplay.SetActive(!goGameplay.activeSelf);
        }
        // GameCenter 계정 로그인 시도
        else {
            NpManager.instance.signIn(delegate(bool _success) {
                if (_success) {
                    goGameplay.SetActive(!goGameplay.activeSelf);
                }
            });
        }
    }
    
    /// <summary>
    /// Achievement 버튼 누를 때
    /// </summary>
    public void onAchievement() {
        // GameCenter 계정 로그인된 상태면
        if (NpManager.instance.checkSignedIn()) {
            NpManager.instance.openAchievement();
        }
        // GameCenter 계정 로그인 시도
        else {
            NpManager.instance.signIn(delegate (bool _success) {
                if (_success) {
                    NpManager.instance.openAchievement();
                }
            });
        }
    }

    /// <summary>
    /// Leaderboard 버튼 누를 때
    /// </summary>
    public void onLeaderboard() {
        // GameCenter 계정 로그인된 상태면
        if (NpManager.instance.checkSignedIn()) {
            NpManager.instance.openLeaderboard();
        }
        // GameCenter 계정 로그인 시도
        else {
            NpManager.instance.signIn(delegate (bool _success) {
                if (_success) {
                    NpManager.instance.openLeaderboard();
                }
            });
        }
    }

    /// <summary>
    /// 클라우드 버튼(계정 연동 열기)
    /// </summary>
    public void onAskCloud() {
        goAskCloud.SetActive(true);
        // Moves the popup last among its siblings so it draws above them.
        goAskCloud.transform.SetAsLastSibling();
        SM.playSFX(SoundManager.SFX.click);
        GM.takeFocus(GameManager.UI_FOCUS.popupCloud);
    }

    /// <summary>
    /// 계정 연동 - Load 버튼(Game Save)
    /// </summary>
    public void onCloudLoad() {
        goAskCloud.SetActive(false);
        // The cloud popup's focus is released before the cover takes focus. The callback's
        // releaseFocus then releases the cover's focus.
        GM.releaseFocus();
        GM.takeFocus(GameManager.UI_FOCUS.cover);
        GM.showCover();
        SM.playSFX(SoundManager.SFX.click);

        // 클라우드 불러오는 시도
        CloudManager.instance.load(delegate (int _success) {
            // The cover stays up until the load callback runs, and it is hidden on every outcome.
            GM.hideCover();
            GM.releaseFocus();

            // 결과 팝업 개방
            if (_success == 1) {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCloud_load_success), 2f);
            } else if (_success == 0) {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCloud_load_failed), 2f);
            } else {

            }
        });
    }

    /// <summary>
    /// 계정 연동 - Save 버튼(Game Save)
    /// </summary>
    public void onCloudSave() {
        goAskCloud.SetActive(false);
        GM.releaseFocus();
        GM.takeFocus(GameManager.UI_FOCUS.cover);
        GM.showCover();
        SM.playSFX(SoundManager.SFX.click);

        // 클라우드 저장하는 시도
        CloudManager.instance.save(delegate (int _success) {
            GM.hideCover();
            GM.releaseFocus();

            // 결과 팝업 개방
            if (_success == 1) {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCloud_save_success), 2f);
            } else if (_success == 0) {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCloud_save_failed), 2f);
            } else {

            }
        });
    }

    /// <summary>
    /// 계정 연동 - Cancel 버튼
    /// </summary>
    public void onCloudCancel() {
        goAskCloud.SetActive(false);
        GM.releaseFocus();
        SM.playSFX(SoundManager.SFX.back);
    }

    /// <summary>
    /// 쿠폰 버튼 누를 때
    /// </summary>
    public void onAskCoupon() {
        SoundManager.instance.playSFX(SoundManager.SFX.click);

        if (NpManager.instance.checkSignedIn()) {
            DebugManager.add("already signedin - askcoupon");
            goAskCoupon.SetActive(true);
            goAskCoupon.transform.SetAsLastSibling();

            // 입력된 쿠폰 번호 초기화
            couponInput.text = string.Empty;
            // The displayed text component is cleared as well as the field value, so old input is
            // not shown when the popup reopens.
            couponInput.textComponent.text = string.Empty;

            GM.takeFocus(GameManager.UI_FOCUS.popupCoupon);
        }
        // GameCenter 계정 로그인 시도
        else {
            NpManager.instance.signIn(delegate (bool _success) {
                // This is logged before success is checked, so it also appears when sign-in fails.
                DebugManager.add("now signedin - askcoupon");
                if (_success) {
                    goAskCoupon.SetActive(true);
                    goAskCoupon.transform.SetAsLastSibling();

                    // 입력된 쿠폰 번호 초기화
                    couponInput.text = string.Empty;
                    couponInput.textComponent.text = string.Empty;

                    GM.takeFocus(GameManager.UI_FOCUS.popupCoupon);
                }
            });
        }        
    }

    /// <summary>
    /// 쿠폰 제출 버튼 누를 때
    /// </summary>
    public void onSubmitCoupon() {
        SoundManager.instance.playSFX(SoundManager.SFX.click);

        // 입력된 코드를 제출하는 시도
        WwwManager.instance.checkCoupon(couponInput.text, delegate(string _state, string _item) {
            // The popup closes and its focus is released before the result is handled, so result
            // popups appear with no coupon popup behind them.
            goAskCoupon.SetActive(false);
            GM.releaseFocus();

            // 유효한 쿠폰이면 보상 획득
            if (_state.ToUpper() == "SUCCESS") {
                getCouponReward(_item);
            }
            // 기프트스타 분양권 쿠폰 다시 사용
            else if (_state.ToUpper() == "EXIST" && _item.ToUpper() == "SPECIAL04" && !GM.isGstarCouponUsed) {
                getCouponReward(_item);
            }
            // 유효하지 않은 쿠폰이면 실패 팝업
            else {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCoupon_failed), 2f);
            }
        });
    }

    /// <summary>
    /// 쿠폰 취소 버튼 누를 때
    /// </summary>
    public void onCancelAskCoupon() {
        SoundManager.instance.playSFX(SoundManager.SFX.back);
        goAskCoupon.SetActive(false);
        GM.releaseFocus();
    }

    /// <summary>
    /// 쿠폰 보상 획득 함수
    /// </summary>
    private void getCouponReward(string _item) {
        // 여러가지 보상 중
        switch (_item.ToUpper()) {
            case "DIA0001": getDia(1); break;
            case "DIA0005": getDia(5); break;
            case "DIA0020": getDia(20); break;
            case "DIA0035": getDia(35); break;
            case "DIA0210": getDia(210); break;
            case "DIA0490": getDia(490); break;
            case "DIA1120": getDia(1120); break;
            case "DIA3150": getDia(3150); break;
            case "DIA7000": getDia(7000); break;
            case "REMOVE_AD": getRemoveAd(); break;
            case "PACKAGE_01": getPackage_01(); break;
            // 스타터 팩 코드료 구매한 것으로 처리
            case "SPECIAL01": StarterPackageManager.instance.confirmed_starterPack(); break;
            case "SPECIAL02": StarterPackageManager.instance.Confirmed_powerPack(); break;
            case "SPECIAL03": StarterPackageManager.instance.Confirmed_unleashedPack(); break;
            case "SPECIAL04": StarterPackageManager.instance.Confirmed_gStar(); break;
        }
    }

    /// <summary>
    /// 쿠폰으로 다이아 획득 함수
    /// </summary>
    private void getDia(int _dia) {
        // 보상 획득 처리
        Player.instance.dia += _dia;
        Player.instance.saveEtc();
        // saveEtc is followed by PlayerPrefs.Save so the reward is written to disk right away.
        PlayerPrefs.Save();

        // 결과 팝업
        GM.showMessagePopup(Str.New(GM.numString(_dia), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_diaGet)), 2f);
    }

    /// <summary>
    /// 쿠폰으로 광고 제거 획득 함수
    /// </summary>
    private void getRemoveAd() {
        // 보상 획득 처리
        Player.instance.isPassedInduce_3 = true;
        Player.instance.saveEtc();
        PlayerPrefs.Save();

        // 결과 팝업
        GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCoupon_removeAds), 2f);
    }

    /// <summary>
    /// 쿠폰으로 패키지_01 획득 함수
    /// </summary>
    private void getPackage_01() {
        // 보상 획득 처리(다이아 - 1000 / 하트무제한 / 광고제거)
        Player.instance.dia += 1000;
        Player.instance.isPassedInduce_3 = true;
        // Hearts are set to 999, not added.
        Player.instance.heart = 999;
        Player.instance.isPurchasedUnlimitedHearts = true;
        Player.instance.saveEtc();
        PlayerPrefs.Save();

        // 결과 팝업
        StartCoroutine(coShowMessage_package_01());
    }

    IEnumerator coShowMessage_package_01() {
        // 결과 팝업
        GM.showMessagePopup(Str.New(GM.numString(1000), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_diaGet)), 2f);
        // Each popup lasts 2 seconds, so waiting 2 seconds shows them one after another: diamonds
        // at 0s, hearts at 2s, ad removal at 4s. Deactivating this object stops the coroutine
        // partway through.
        yield return new WaitForSeconds(2f);
        GM.showMessagePopup(Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shop_unlimited), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_heartsGet)), 2f);
        yield return new WaitForSeconds(2f);
        GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_resultCoupon_removeAds), 2f);
    }

    /// <summary>
    /// 크레딧 버튼 누를 때
    /// </summary>
    public void onCredits() {
        GM.setState(GameManager.STATE.credits_fromTitle);
        SM.playSFX(SoundManager.SFX.start);
    }

    // 키/버튼 입력 체크
    private void checkInput() {
        // Both flags are cleared every frame, so a press is handled in one frame only.
        // isPressed_start is never set here.
        clearInput();

        // 취소(뒤로가기) 버튼
        if (Input.GetKeyDown(KeyCode.Escape)) {
            isPressed_quit = true;
        }
    }

    // 버튼 입력 초기화
    private void clearInput() {
        isPressed_start = false;
        isPressed_quit = false;
    }
}
