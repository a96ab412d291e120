/*
 * Submits the player's saved level to a leaderboard and opens leaderboard or achievement screens,
 * using Google Play on Android and Game Center on iPhone. Start picks the platform path: Android
 * subscribes to connection events and submits the score whenever a connection is made, while
 * iPhone attaches Game Center handlers, calls Init and sets a static flag. ShowRankingLeaderboard
 * is the display entry point for both. The score always comes from the PlayerPrefs string
 * "MyLevel" parsed as a long. Most Game Center handlers only log results or show native pop-ups.
 */
using UnityEngine;


public class GpsMgr : MonoBehaviour {


	/// <summary>
	/// Static, so once any instance has run init the flag stays set for later instances and scenes;
	/// ShowLeaderboard does nothing on iPhone until it is true.
	/// </summary>
	private static bool IsInitialized = false;


	/// <summary>
	/// Leaderboard identifier for every Google Play submit and show call; as a public field it can
	/// be set in the Inspector.
	/// </summary>
	public string _lbHighestLevelName;

	/// <summary>
	/// Google Play achievement identifiers indexed by reportAchievement's argument, so with 21
	/// slots the valid indices are 0 to 20.
	/// </summary>
	public string[]				ACHIEVEMENT_NAME = new string[21];

	/// <summary>
	/// Game Center leaderboard identifier, used when reporting scores and when loading board info
	/// after authentication.
	/// </summary>
	string                                    LEADERBOARD_1 = "WORKHEROHIGHLEVEL";


	void Start () {

		// On any other platform, such as the editor, neither service is set up.
		if(Application.platform == RuntimePlatform.Android){
			StartAndroid();
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			StartIPhone();
		}
	}

	//ランキングボタンクリック時
	void ShowRankingLeaderboard(){
		
		// Android connects first if needed; iPhone shows boards only after init has run.
		if(Application.platform == RuntimePlatform.Android){
			LoginAndShowLeaderboard();
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			ShowLeaderboard();
		}

	}

//iPhoneのみ使用時はコピペあたりまでのスクリプトは不要
//Gpc関連---------------------------------------------------------------------------------------

	void StartAndroid(){

		// Subscribing before the state checks means later connections also trigger a score
		// submission; OnDestroy removes these two handlers.
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;



		//If player already login, then just load the player data
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			// Covers a connection made before this object subscribed, submitting the score at
			// once.
			OnPlayerConnected();
		}

		if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED) {
			OnPlayerDisconnected();

		}
	}

	private void OnPlayerConnected() {

		MyScoreUpdate();

	}


	private void OnPlayerDisconnected() {
	}



	private void OnDestroy() {
		// Handlers are removed only while the connection object still exists.
		if(!GooglePlayConnection.IsDestroyed) {
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		}
	}
	/////////////////Google Play Publick Fanctions

	//Showing Leaderboard or login first and then show UI
	private void LoginAndShowLeaderboard(){
		if(Application.platform == RuntimePlatform.Android){
			
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				//Login Completed

				showHighestLevel();
				
			} else {
				// showHighestLevel runs in the same call right after connect, without waiting for
				// OnPlayerConnected.
				GooglePlayConnection.Instance.connect();

				showHighestLevel();
			}
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
		}
	}

	//Record My Score (Android Only)
	private void MyScoreUpdate(){

		// long.Parse throws FormatException unless the stored text is a whole number, so "12"
		// submits 12 but any other text stops the submission.
		long _score = long.Parse(PlayerPrefs.GetString ("MyLevel"));
		submitScore(_lbHighestLevelName, _score);

	}


	//UI Fanctions
	
	//Show Leader Board For Best Score
	private void showHighestLevel() {
		
		// Submitting before showing lets the board include the current saved level.
		long _score = long.Parse(PlayerPrefs.GetString ("MyLevel"));
		
		submitScore(_lbHighestLevelName, _score);
		showLeaderBoard(_lbHighestLevelName);
	}


	

	//Showing Leaderboard
	private void showLeaderBoard(string _lederBoardName) {
		GooglePlayManager.Instance.ShowLeaderBoard(_lederBoardName);
		Debug.Log("Shwoing Leader Board UI for " + _lederBoardName);
	}
	
	
	
	//Submitting Score
	private void submitScore(string _lederBoardName, long _score) {
		// Only the request is logged; the result of the submission is not checked here.
		GooglePlayManager.Instance.SubmitScore(_lederBoardName, _score);
		Debug.Log("Score " + _score.ToString() + " Submited for " + _lederBoardName);
	}
	
	
	
	
	
	
	// Showing Achievement
	private void showAchievementsUI() {
		// Same pattern as reportAchievement: connect if not connected, then call the plugin
		// immediately.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			//Login Completed
			GooglePlayManager.Instance.ShowAchievementsUI();
		} else {
			GooglePlayConnection.Instance.connect();

			GooglePlayManager.Instance.ShowAchievementsUI();
		}
		
	}
	
	//Reporting Veriry Achievement
	private void reportAchievement(int _value) {

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			// _value indexes ACHIEVEMENT_NAME directly, so 21 with the default array throws
			// IndexOutOfRangeException.
			GooglePlayManager.Instance.UnlockAchievement(ACHIEVEMENT_NAME[ _value ]);
		}else{
			GooglePlayConnection.Instance.connect();
			
			GooglePlayManager.Instance.UnlockAchievement(ACHIEVEMENT_NAME[ _value ]);
		}
		
	}
//---------------------------------------------------------------------------------------

//Gcc関連---------------------------------------------------------------------------------------

	void StartIPhone(){
		
		init();
		

		
	}

	
	private void init() {
		// Handlers are attached before Init so that any events Init raises reach them.
		GameCenterManager.OnAchievementsProgress += HandleOnAchievementsProgress;
		GameCenterManager.OnAchievementsReset    += HandleOnAchievementsReset;
		GameCenterManager.OnAchievementsLoaded   += OnAchievementsLoaded;
		GameCenterManager.OnScoreSubmitted       += OnScoreSubmitted;
		GameCenterManager.OnLeadrboardInfoLoaded += OnLeadrboardInfoLoaded;
		GameCenterManager.OnAuthFinished         += OnAuthFinished;
		
		GameCenterManager.Init();
		
		// Set as soon as Init is requested, not when authentication succeeds.
		IsInitialized = true;
	}

	//Showing Leaderboard
	private void ShowLeaderboard() {

		if(IsInitialized){

			// Reports the saved level first so the shown boards include it.
			ScoreSave();

			GameCenterManager.ShowLeaderboards();
		}
		
		

	}
	
	

	//Score Save
	private void ScoreSave() {
		
		long _score = long.Parse(PlayerPrefs.GetString ("MyLevel"));
		GameCenterManager.ReportScore(_score, LEADERBOARD_1, 0);
		
	}
	
	private void OnAchievementsLoaded(SA.Common.Models.Result result) {
		ISN_Logger.Log("OnAchievementsLoaded", LogType.Log);
		ISN_Logger.Log(result.IsSucceeded, LogType.Log);
		
		if(result.IsSucceeded) {
			ISN_Logger.Log("Achievements were loaded from iOS Game Center", LogType.Log);
			// Logs the id and progress of every achievement the manager holds after a successful
			// load.
			foreach(GK_AchievementTemplate achievment in GameCenterManager.Achievements) {
				ISN_Logger.Log(achievment.Id + ":  " + achievment.Progress, LogType.Log);
			}
		}
		
	}
	
	private void OnLeaderboardSetsInfoLoaded(SA.Common.Models.Result res) {
		ISN_Logger.Log("OnLeaderboardSetsInfoLoaded", LogType.Log);
		
		// Detaches itself, so one subscription handles one load.
		GameCenterManager.OnLeaderboardSetsInfoLoaded -= OnLeaderboardSetsInfoLoaded;
		
		if(res.IsSucceeded) {
			foreach(GK_LeaderboardSet set in GameCenterManager.LeaderboardSets) {
				
				ISN_Logger.Log(set.Title, LogType.Log);
				ISN_Logger.Log(set.Identifier, LogType.Log);
				ISN_Logger.Log(set.GroupIdentifier, LogType.Log);
				
			}
		}
		
		// This check sits outside the success branch and also runs after a failed load; with no
		// sets nothing further is requested.
		if(GameCenterManager.LeaderboardSets.Count == 0) {
			return;
		}

		// Only the first set's boards are loaded.
		GK_LeaderboardSet defaultSet = GameCenterManager.LeaderboardSets[0];
	
		
		defaultSet.OnLoaderboardsInfoLoaded += OnLoaderboardsInfoLoaded;
		defaultSet.LoadLeaderBoardsInfo();
	}
	
	private void OnLoaderboardsInfoLoaded(ISN_LoadSetLeaderboardsInfoResult res) {
		// Detaches from the set carried in the result, so each LoadLeaderBoardsInfo request is
		// handled once.
		res.LeaderBoardsSet.OnLoaderboardsInfoLoaded -= OnLoaderboardsInfoLoaded;
		
		if(res.IsSucceeded) {
			foreach(GK_LeaderBoardInfo info in res.LeaderBoardsSet.BoardsInfo) {
				
				ISN_Logger.Log(info.Title, LogType.Log);
				ISN_Logger.Log(info.Description, LogType.Log);
				ISN_Logger.Log(info.Identifier, LogType.Log);
				
			}
			
		}
		
	}
	
	private void HandleOnAchievementsReset (SA.Common.Models.Result obj)  {
		ISN_Logger.Log("All Achievements were reset", LogType.Log);
	}
	
	private void HandleOnAchievementsProgress (GK_AchievementProgressResult result)  {
		
		if(result.IsSucceeded) {
			GK_AchievementTemplate achievment = result.Achievement;
			ISN_Logger.Log(achievment.Id + ":  " + achievment.Progress, LogType.Log);
		}
	}
	
	
	private void OnScoreSubmitted(GK_LeaderboardResult result) {
		if(result.IsSucceeded) {
			// Reads the current player's all-time global entry to show score and rank.
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
			IOSNativePopUpManager.showMessage("Leaderboard " + score.LongScore, "Score: " + score.LongScore + "\nRank:" + score.Rank);
		}
	}

	
	private void OnLeadrboardInfoLoaded(GK_LeaderboardResult result) {
		if(result.IsSucceeded) {
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
			IOSNativePopUpManager.showMessage("Leaderboard " + score.LeaderboardId, "Score: " + score.LongScore + "\nRank:" + score.Rank);
			
			ISN_Logger.Log("double score representation: " + score.DecimalFloat_2, LogType.Log);
			ISN_Logger.Log("long score representation: " + score.LongScore, LogType.Log);
			
		}
		
	}
	
	private void OnScoreSubmitted(SA.Common.Models.Result result) {
		// This overload removes OnScoreSubmitted from the event after a single call.
		GameCenterManager.OnScoreSubmitted -= OnScoreSubmitted;
		
		if(result.IsSucceeded) {
			ISN_Logger.Log("Score Submitted", LogType.Log);
		} else {
			ISN_Logger.Log("Score Submit Failed", LogType.Log);
		}
	}

	private void OnAuthFinished(SA.Common.Models.Result res)  {
		if(res.IsSucceeded) {
			IOSNativePopUpManager.showMessage("Player Authed ", "ID: " + GameCenterManager.Player.Id + "\nAlias: " + GameCenterManager.Player.Alias);
			// After authentication succeeds, loading LEADERBOARD_1 info leads to
			// OnLeadrboardInfoLoaded, which shows the player's score and rank.
			GameCenterManager.LoadLeaderboardInfo(LEADERBOARD_1);
		} else {
			IOSNativePopUpManager.showMessage("Game Center ", "Player authentication failed");
		}
	}

	private void OnPlayerSignatureRetrieveResult(GK_PlayerSignatureResult result) {
		ISN_Logger.Log("OnPlayerSignatureRetrieveResult", LogType.Log);
		
		if(result.IsSucceeded) {
			ISN_Logger.Log("PublicKeyUrl: " + result.PublicKeyUrl, LogType.Log);
			ISN_Logger.Log("Signature: " + result.Signature, LogType.Log);
			ISN_Logger.Log("Salt: " + result.Salt, LogType.Log);
			ISN_Logger.Log("Timestamp: " + result.Timestamp, LogType.Log);
		} else {
			ISN_Logger.Log("Error code: " + result.Error.Code, LogType.Log);
			ISN_Logger.Log("Error description: " + result.Error.Message, LogType.Log);
		}
		
		// Detaches after logging, so one subscription handles a single signature request.
		GameCenterManager.OnPlayerSignatureRetrieveResult -= OnPlayerSignatureRetrieveResult;
	}
//Gcc関連---------------------------------------------------------------------------------------

}
