/*
 * Lets the player share a game image to Facebook or Twitter and pays a reward when the post
 * succeeds. After a stage, takeScreenshot captures the frame into tex and imageByte. showAskPopup
 * then works out a gold bounty and offers Facebook, Twitter or later. The Facebook path waits in
 * askToPost_facebook until a button calls onPostOrNot, logs in (running FB.Init first if needed),
 * and posts imageByte. postAuto runs a parallel Facebook path with its own popups and the sample
 * image prepared in init, paying dia instead of gold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using NativeDialogModes;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Singleton reference assigned in Awake, so it is null until this component has awoken.
	/// </summary>
	public static FacebookManager instance = null;
	public Texture2D sampleTexture;
	/// <summary>
	/// PNG bytes of sampleTexture, filled by init and uploaded by coPostAuto, so init must have run
	/// before an auto post.
	/// </summary>
	private byte[] sampleImageByte;

	[SerializeField] private GameObject goAskPopup;
	[SerializeField] private Text txtAskPopup;
	[SerializeField] private GameObject goPostingPopup;
	[SerializeField] private RawImage imgPostingPopup;
	[SerializeField] private InputField inputPostingPopup;
	[SerializeField] private GameObject goResultPopup;
	[SerializeField] private Text txtResultPopup;
	[SerializeField] private GameObject goWaitingPopup;

	[SerializeField] private GameObject goAutoPostingPopup;
	[SerializeField] private RawImage imgAutoPostingPopup;
	[SerializeField] private InputField inputAutoPostingPopup;
	[SerializeField] private GameObject goAutoResultPopup;
	[SerializeField] private Text txtAutoResultPopup;
	/// <summary>
	/// Shared by both confirm coroutines: -1 means still waiting, 1 means post, and any other value
	/// set by onPostOrNot cancels.
	/// </summary>
	private int postOrNot;

	/// <summary>
	/// Gold paid when a victory share succeeds, computed in showAskPopup and read later by the
	/// Facebook and Twitter success callbacks.
	/// </summary>
	private float postBounty = 0.0f;
	private bool isTwitterInitialised = false;
	/// <summary>
	/// Text captured from the posting input field when the player confirms, then sent as the photo
	/// caption.
	/// </summary>
	private string message;
	/// <summary>
	/// Set true by showAskPopup and cleared only when showResult's popup closes; showAutoResult
	/// leaves it unchanged.
	/// </summary>
	public bool isPopupOpen;

	private string consoleLog;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Hides every popup at startup so none shows until its flow turns it on.
	/// </summary>
	void Start()
	{
		goAskPopup.SetActive(false);
		goPostingPopup.SetActive(false);
		goResultPopup.SetActive(false);

		goAutoPostingPopup.SetActive(false);
		goAutoResultPopup.SetActive(false);

		goWaitingPopup.SetActive(false);
	}

	/// <summary>
	/// Runs the setup one step per frame: start Facebook init, initialise Twitter, then encode the
	/// sample image for auto posts.
	/// </summary>
	public IEnumerator init()
	{
		DebugManager.add("FacebookManager.init");
		StartCoroutine(CallFBInit());
		yield return null;

		DebugManager.add("FacebookManager.init : NP.Twitter.Initialize");
		bool isTwitterInited = NPBinding.Twitter.Initialise();
		DebugManager.add("FacebookManager.init : isTwitterInitialised = "+isTwitterInited);
		yield return null;

		DebugManager.add("FacebookManager.init : prepare sampleImageByte");
		this.sampleImageByte = this.sampleTexture.EncodeToPNG();
		DebugManager.add("FacebookManager.init : done");
		yield return null;
	}

	/// <summary>
	/// FB.Init is only called while the device is online; if it is skipped, the posting paths call
	/// FB.Init themselves later.
	/// </summary>
	private IEnumerator CallFBInit()
	{
		DebugManager.add("FacebookManager.CallFBInit : test connectivity");
		if (NPBinding.NetworkConnectivity.IsConnected)
		{
			DebugManager.add("FacebookManager.CallFBInit : isconnected");
			DebugManager.add("FacebookManager.CallFBInit : FB.Init");
			FB.Init(this.OnInitComplete, this.OnHideUnity);
			DebugManager.add("FacebookManager.CallFBInit : done");
		}
		yield return null;
	}
		
	private void OnInitComplete()
	{
		DebugManager.add("FacebookManager : FB.Initialized = " + FB.IsInitialized);
		if(FB.IsInitialized){
			DebugManager.add("FacebookManager : report FB.ActivatedApp");
			FB.AppEvents.LogEvent("fb_mobile_activate_app");
			DebugManager.add("FacebookManager : FB.ActivatedApp reported");
		}
	}

	/// <summary>
	/// Init callback used by the victory path: when Facebook becomes ready it logs the activation
	/// event and goes straight to login with publish permission.
	/// </summary>
	private void OnInitCompletePost()
	{
		if(FB.IsInitialized){
			FB.AppEvents.LogEvent("fb_mobile_activate_app");
			FB.Login("email,user_friends,public_profile,publish_actions", this.LoginCallback);
		}else{
			StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_loginFailed, LanguageManager.LANGUAGE.none)));
		}
	}

	/// <summary>
	/// Same as OnInitCompletePost but continues to autoLoginCallback for the purchase-share path.
	/// </summary>
	private void OnInitCompleteAuto()
	{
		if(FB.IsInitialized){
			FB.AppEvents.LogEvent("fb_mobile_activate_app");
			FB.Login("email,user_friends,public_profile,publish_actions", this.autoLoginCallback);
		}else{
			StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_loginFailed, LanguageManager.LANGUAGE.none)));
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
		print("Is game showing? " + isGameShown);
	}

	private void OnResume()
	{
	}

	void Update()
	{
	}

	public void showAskPopup(int _level)
	{
		this.isPopupOpen = true;

		goAskPopup.SetActive(true);
		goAskPopup.transform.SetAsLastSibling();
		GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupPost_ask);
		// Reward is the stage bounty rounded, then scaled by 25; for example a bounty of 12.4
		// rounds to 12 and gives 300 gold.
		this.postBounty = Mathf.Round(Monster.instance.calculateRewardBounty(GameManager.instance.lastStage)) * 25.0f;
		txtAskPopup.text = 	LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_message_1, LanguageManager.LANGUAGE.none)+
							GameManager.instance.numString(this.postBounty)+
							LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_message_2, LanguageManager.LANGUAGE.none);
	}

	public void onFacebook()
	{
		goAskPopup.SetActive(false);
		GameManager.instance.releaseFocus();
		SoundManager.instance.playSFX(SoundManager.SFX.click);

		StartCoroutine(askToPost_facebook());
	}

	public void onTwitter()
	{
		goAskPopup.SetActive(false);
		GameManager.instance.releaseFocus();
		SoundManager.instance.playSFX(SoundManager.SFX.click);
		// The waiting popup stays up until showResult hides it once the Twitter flow ends or
		// onSkipWaiting is pressed.
		goWaitingPopup.SetActive(true);

		AnalyticsManager.instance.report(AnalyticsManager.INDUCE.shareBossKilled, true);

		// A Twitter login is only requested when there is no session yet; otherwise the composer
		// opens at once.
		if(NPBinding.Twitter.IsLoggedIn()){
			showTweetComposer();
		}else{
			// Login to twitter
			NPBinding.Twitter.Login(this.onTwitterLoginFinished);
		}
	}

	public void onLater()
	{
		goAskPopup.SetActive(false);
		GameManager.instance.releaseFocus();
		SoundManager.instance.playSFX(SoundManager.SFX.back);

		AnalyticsManager.instance.report(AnalyticsManager.INDUCE.shareBossKilled, false);
		
		StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_cancel, LanguageManager.LANGUAGE.none)));
	}

	// async part after showAskPopup
	private IEnumerator askToPost_facebook()
	{
		inputPostingPopup.text = string.Empty;
		goPostingPopup.SetActive(true);
		// Previews the screenshot from coTakeScreenshot, so takeScreenshot should run before this
		// popup is shown.
		imgPostingPopup.texture = this.tex;
		GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupPost_facebook);

		// Resets the sentinel and polls it every 0.2 seconds; the coroutine only moves on once
		// onPostOrNot writes a value other than -1.
		postOrNot = -1;
		while(postOrNot == -1)
		{
			yield return new WaitForSeconds(0.2f);
		}

		goPostingPopup.SetActive(false);
		GameManager.instance.releaseFocus();

		if(postOrNot == 1)
		{
			AnalyticsManager.instance.report(AnalyticsManager.INDUCE.shareBossKilled, true);
			// The caption is read after the popup closes, so it holds whatever the player typed in
			// the field.
			message = inputPostingPopup.text;
			if(FB.IsInitialized){
				FB.Login("email,user_friends,public_profile,publish_actions", this.LoginCallback);
			}else{
				FB.Init(this.OnInitCompletePost, this.OnHideUnity);
			}
		}else{
			AnalyticsManager.instance.report(AnalyticsManager.INDUCE.shareBossKilled, false);
			StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_cancel, LanguageManager.LANGUAGE.none)));
		}
	}

	/// <summary>
	/// Hooked to the popup buttons: 1 confirms the post with a click sound, and any other index
	/// cancels with the back sound.
	/// </summary>
	public void onPostOrNot(int _index)
	{
		postOrNot = _index;
		SoundManager.instance.playSFX(_index == 1 ? SoundManager.SFX.click : SoundManager.SFX.back);
	}

	/// <summary>
	/// Login result handler for the victory path; the branches that call startPostScreenshot upload
	/// the screenshot, the other one shows the login-failed message.
	/// </summary>
	private void LoginCallback(FBResult result)
	{
		if (result.Error != null)
		{
			print("Login success");
			startPostScreenshot();
		}else{
			if (!FB.IsLoggedIn)
			{
				print("login fail");
				StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_loginFailed, LanguageManager.LANGUAGE.none)));
			}else{
				print("logged in with error");
				startPostScreenshot();
			}
		}
	}


	/// <summary>
	/// Shows a message for two seconds, hides the waiting popup, and ends the share flow by
	/// clearing isPopupOpen.
	/// </summary>
	private IEnumerator showResult(string _text)
	{
		txtResultPopup.text = _text;
		goWaitingPopup.SetActive(false);
		goResultPopup.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		goResultPopup.SetActive(false);
		this.isPopupOpen = false;
	}

	public bool IsFBLogin() {
		if (!FB.IsLoggedIn) {
			return false;
		}

		return true;
	}

	private Texture2D tex;
	public void takeScreenshot(bool _isCritical)
	{
		StartCoroutine(coTakeScreenshot(_isCritical));
	}

	/// <summary>
	/// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen; the
	/// previous texture is destroyed first so each capture replaces the last one.
	/// </summary>
	private IEnumerator coTakeScreenshot(bool _isCritical) {
		yield return new WaitForEndOfFrame();
		if (tex != null) {
			Destroy(tex);
		}
		tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		imageByte = tex.EncodeToPNG();

		yield return null;
	}

	private byte[] imageByte;

	/// <summary>
	/// Builds a multipart form with the PNG and caption and posts it to the user's photos; the
	/// result arrives later in callbackPostScreenshot.
	/// </summary>
	private IEnumerator postScreenshot() {
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", imageByte, "TimingHero.png");
		wwwForm.AddField("message", message);

		FB.API("me/photos?access_tokken=YOUR_APP_ID|YOUR_APP_SECRET", Facebook.HttpMethod.POST, this.callbackPostScreenshot, wwwForm);

		print("photo done");

		yield return null;
	}

	private void callbackPostScreenshot(FBResult result)
	{
		if (result.Error != null)
		{
			StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_failed, LanguageManager.LANGUAGE.none)));
			print(result.Error);
		}else{
			// Success pays the gold bounty computed in showAskPopup and saves the player stats
			// before showing the message.
			GameManager.instance.gold += postBounty;
			GameManager.instance.setPlayerStat();
			StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_success, LanguageManager.LANGUAGE.none)));
		}
	}

	public void startPostScreenshot(){
		StartCoroutine(postScreenshot());
	}

	public void onSkipWaiting()
	{
		SoundManager.instance.playSFX(SoundManager.SFX.back);

		StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_cancel, LanguageManager.LANGUAGE.none)));
	}

	private void onTwitterLoginFinished(TwitterSession _session, string _error)
	{
		// Login process has finished, start showing tweet composer
		if (string.IsNullOrEmpty(_error))
		{
			showTweetComposer();
		}else{
			StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_loginFailed, LanguageManager.LANGUAGE.none)));
		}
	}

	private void showTweetComposer()
	{
		// Tweets the localized message plus the game link with the screenshot texture; only a
		// composer result named DONE pays the bounty.
		NPBinding.Twitter.ShowTweetComposerWithImage(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_twitter_message, LanguageManager.LANGUAGE.none)+GameManager.instance.snsLink, tex, (eTwitterComposerResult _result)=>{
			if(_result.ToString() == "DONE"){
				GameManager.instance.gold += postBounty;
				GameManager.instance.setPlayerStat();
				StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_done, LanguageManager.LANGUAGE.none)));
			}else{
				StartCoroutine(showResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_failed, LanguageManager.LANGUAGE.none)));
			}
		});
	}

	private int postDia;
	/// <summary>
	/// Entry point for the purchase share; the amount is kept for the caption and for the dia
	/// reward.
	/// </summary>
	public void postAuto(int _dia)
	{
		postDia = _dia;
		StartCoroutine(askToAutoPost());	
	}

	private IEnumerator askToAutoPost()
	{
		// Pre-fills the caption with the localized text around the amount, plus the game link; the
		// player may edit it before confirming.
		inputAutoPostingPopup.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_sharePurchasing_facebook_message_1, LanguageManager.LANGUAGE.none)+GameManager.instance.numString(postDia)+LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_sharePurchasing_facebook_message_2, LanguageManager.LANGUAGE.none)+GameManager.instance.snsLink;
		goAutoPostingPopup.SetActive(true);
		goAutoPostingPopup.transform.SetAsLastSibling();
		imgAutoPostingPopup.texture = sampleTexture;
		GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupPost_auto);

		postOrNot = -1;
		while(postOrNot == -1)
		{
			yield return new WaitForSeconds(0.2f);
		}

		goAutoPostingPopup.SetActive(false);
		GameManager.instance.releaseFocus();

		if(postOrNot == 1)
		{
			message = inputAutoPostingPopup.text;
			if(FB.IsInitialized){
				FB.Login("email,user_friends,public_profile,publish_actions", this.autoLoginCallback);
			}else{
				FB.Init(this.OnInitCompleteAuto, this.OnHideUnity);
			}
		}else{
			StartCoroutine(showAutoResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_cancel, LanguageManager.LANGUAGE.none)));
		}
	}

	/// <summary>
	/// Mirrors LoginCallback, but it continues to the sample-image upload and reports through the
	/// auto result popup.
	/// </summary>
	private void autoLoginCallback(FBResult result)
	{
		if (result.Error != null)
		{
			print("Login success");
			startPostAuto();
		}else{
			if (!FB.IsLoggedIn)
			{
				print("login fail");
				StartCoroutine(showAutoResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_loginFailed, LanguageManager.LANGUAGE.none)));
			}else{
				print("logged in with error");
				startPostAuto();
			}
		}
	}

	private void startPostAuto(){
		StartCoroutine(coPostAuto());
	}

	private IEnumerator coPostAuto() {
		WWWForm wwwForm = new WWWForm();
		// Uploads the fixed sample image, not a screenshot, so it depends on sampleImageByte from
		// init.
		wwwForm.AddBinaryData("image", this.sampleImageByte, "TimingHero.png");
		wwwForm.AddField("message", message);

		FB.API("me/photos?access_tokken=YOUR_APP_ID|YOUR_APP_SECRET", Facebook.HttpMethod.POST, this.callbackPostAuto, wwwForm);

		print("auto done");
		print(FB.IsInitialized);

		yield return null;
	}

	private void callbackPostAuto(FBResult result)
	{
		if (result.Error != null)
		{
			StartCoroutine(showAutoResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_failed, LanguageManager.LANGUAGE.none)));
			print(result.Error);
		}else{
			// Pays a tenth of the amount, rounded half up; for example 25 gives 2.5 plus 0.5,
			// which makes 3, while 24 gives 2.9, which truncates to 2.
			Player.instance.dia += (int)((postDia/10.0f)+0.5f);
			Player.instance.saveEtc();
			// Only the hero, upgrade and result scenes have their resource display refreshed; in
			// other states the new dia shows up on their next update.
			if(GameManager.instance.state == GameManager.STATE.selectHero){
				HeroScene.instance.updateResource();
			}else if(GameManager.instance.state == GameManager.STATE.upgrade){
				UpgradeScene.instance.updateResource();
			}else if(GameManager.instance.state == GameManager.STATE.result){
				ResultScene.instance.updateResource();
			}
			StartCoroutine(showAutoResult(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shareVictory_result_success, LanguageManager.LANGUAGE.none)));
		}
	}

	/// <summary>
	/// Shows the auto-path message on top of other UI for two seconds, then hides it.
	/// </summary>
	private IEnumerator showAutoResult(string _text)
	{
		txtAutoResultPopup.text = _text;
		goAutoResultPopup.SetActive(true);
		goAutoResultPopup.transform.SetAsLastSibling();
		yield return new WaitForSeconds(2.0f);
		goAutoResultPopup.SetActive(false);
	}
}
