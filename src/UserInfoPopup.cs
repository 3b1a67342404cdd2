/*
 * Fills a user profile popup from ProfileHelper each time it is enabled: crowns, stars, win and
 * loss record, level with experience progress, and the Facebook avatar. While enabled, it listens
 * for the Facebook login message, so a login started from LoginFacebook refreshes the instructions
 * and the avatar; OnDisable stops listening. RefreshInstructions switches between two Facebook
 * login prompts and stores the key it showed in facebookText, which LoginFacebook passes to
 * FacebookManager. GotoBattle closes the popup and joins a battle.
 */
using System;
using Evvezo.PianoChallenge;
using Evvezo.Utils;
using Evvezo.Utils.MessageBus;
using Facebook.Unity;
using UnityEngine;

public class UserInfoPopup : SSController {

	[SerializeField] UILabel lblUserName;
	[SerializeField] UILabel lblLevel;
	[SerializeField] UILabel lblExp;
	[SerializeField] UILabel lblCrown;
	[SerializeField] UILabel lblStar;
	[SerializeField] UISlider progressBar;
	[SerializeField] UITexture avatar;
	[SerializeField] Texture2D defaultAvatar;
	[SerializeField] GameObject winMedal;
	[SerializeField] GameObject loseMedal;
	[SerializeField] UILabel winsText;
	[SerializeField] UILabel facebookInstruction;
	[SerializeField] UILabel battleInstruction;
	string facebookText;
	int facebookTextChoice = 1;

	private void Start () {
		facebookTextChoice = UnityEngine.Random.Range(0, 2);
	}

	override public void OnEnable ()
	{	
		lblCrown.text = ProfileHelper.Instance.TotalCrowns.ToString();
		lblStar.text = ProfileHelper.Instance.TotalStars.ToString();

		// Exactly one medal is active: a rating above 0 shows the win medal, and 0 or below shows
		// the lose medal.
		winMedal.SetActive(ProfileHelper.Instance.BattleRating > 0);
		loseMedal.SetActive(ProfileHelper.Instance.BattleRating <= 0);

		// The bracketed hex codes are NGUI colour tags for the wins, the separator and the losses.
		winsText.text = "[FFA300]" + ProfileHelper.Instance.Wins + "[525252]|[13B300]" + ProfileHelper.Instance.Loses;

		int level = ProfileHelper.Instance.GetUserLevel();
		lblLevel.text = level.ToString();

		int exp = ProfileHelper.Instance.GetUserTotalExp();
		ConfigUserLevelItem configUserLevelItem = GameManager.Instance.configUserLevel.GetConfigUserByLevel(level);
		int expNeed = configUserLevelItem.ExpNeedtoNextLevel;
		// A non-positive expNeed skips the division, and the bar and label keep the values they
		// had before.
		if(expNeed > 0)
		{
			// Progress is the experience earned beyond the level's EXPInTotal divided by expNeed;
			// for example exp 150, EXPInTotal 100 and expNeed 200 give 0.25 and the label
			// "50/200". Values below 0 are clamped to 0, and values above 1 show localized text
			// and a full bar.
			float progress = (float)(exp - configUserLevelItem.EXPInTotal) / expNeed;

			progress = progress < 0 ? 0 : progress;

			if(progress > 1)
			{
				lblExp.text = Localization.Get("275");
				progress = 1;
			}
			else
			{
				lblExp.text = (exp - configUserLevelItem.EXPInTotal).ToString() + "/" + expNeed;
			}

			progressBar.value = progress;
		}

		DownloadFacebookAvatar ();
		MessageBus.Instance.Subscribe(MessageBusType.LoggedInFacebook, OnFacebookLoggedIn);

		RefreshInstructions();
	}

	override public void OnDisable ()
	{
		MessageBus.Instance.Unsubscribe(MessageBusType.LoggedInFacebook, OnFacebookLoggedIn);
	}

	public void GotoBattle() {
		SceneManager.Instance.CloseScene();
		AnalyticsHelper.Instance.LogBattleLobbyOpen (ProjectConstants.Scenes.UserInfoPopup.ToString());
		BattleManager.Instance.JoinBattle(null);
	}

	void RefreshInstructions() {
		bool isLoggedIn = AccessToken.CurrentAccessToken != null;
		if (!isLoggedIn) {
            // Flips the choice on every refresh while logged out, so repeated refreshes switch
            // between the two prompts; Start sets the choice to a random 0 or 1.
            facebookTextChoice = (facebookTextChoice + 1) % 2;

            if (facebookTextChoice == 0){
                facebookInstruction.text = Localization.Get("resultscene_loginmessage").Replace("{0}", 20.ToString());
                facebookText = "resultscene_loginmessage";
            }
            else {
                facebookInstruction.text = Localization.Get("293");
                facebookText = "293";
            }
		    
			facebookInstruction.gameObject.SetActive(true);
			AnalyticsHelper.Instance.LogFacebookTextShown(ProjectConstants.Scenes.UserInfoPopup.ToString());
		} else {
			facebookInstruction.gameObject.SetActive(false);
		}

		int battlesPlayedCount = ProfileHelper.Instance.Wins + ProfileHelper.Instance.Loses;
		// The battle hint appears only for logged-in users who have not played any battle yet.
		if (isLoggedIn && battlesPlayedCount == 0) {
			battleInstruction.gameObject.SetActive(true);
		} else {
			battleInstruction.gameObject.SetActive(false);
		}
	}

	void OnFacebookLoggedIn(Message obj) {
		RefreshInstructions();

		DownloadFacebookAvatar ();
	}

	void DownloadFacebookAvatar() {
		if (AccessToken.CurrentAccessToken != null) {
            string url = "https://graph.facebook.com/" + AccessToken.CurrentAccessToken.UserId + "/picture?type=normal";

            // The texture is replaced only when the download returns one, so a failed download
            // leaves the current avatar.
            ResourceLoaderManager.Instance.DownLoadTexture(url, texture => {
                if (texture != null) {
                    avatar.mainTexture = texture;
                }
            });
		} else {
			avatar.mainTexture = defaultAvatar;
			// The name is cleared only when logged out; the logged-in branch never sets it.
			lblUserName.text = string.Empty;
		}
	}

	public void LoginFacebook() {
		FacebookManager.Instance.loginPlace = ProjectConstants.Scenes.UserInfoPopup.ToString ();
		// facebookText stays null until RefreshInstructions has run while logged out.
		FacebookManager.Instance.incentiveTextChoice = facebookText;
		ProfileHelper.Instance.LoginFacebook ();
	}

	public void OnClose()
	{
		SceneManager.Instance.CloseScene();
	}
}
