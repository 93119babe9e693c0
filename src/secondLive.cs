/*
 * Acts as the game's screen controller: Start activates Play Games sign-in, hides ads if ad
 * removal is owned, builds the background, parses the level data and opens the main menu. Each
 * screen method destroys mActiveScene, puts a new screen object under this transform and
 * subscribes its callbacks to other methods here, so navigation moves from screen to screen
 * through these handlers. mChapter and mLevel hold the last chosen level, and mReklammaTime
 * decides when loadLevel may show an interstitial ad.
 */
using UnityEngine;
using GoogleMobileAds;
using GooglePlayGames;

public class secondLive : MonoBehaviour
{
	/// <summary>
	/// Resource names of the level XML, and the full file is used when PlayerData reports the extra
	/// content.
	/// </summary>
	public string fileNameGameData = "GameData";
	public string fileNameGameDataFull = "GameData_full";
	public string language = "ru";
	GameObject mActiveScene;
	GameObject mBackScene;
	XMLLevel mXMLLevel;
	int mChapter;
	int mLevel;
	
	
	
	/// <summary>
	/// Seconds since the last interstitial, added to in Update and reset in loadLevel.
	/// </summary>
	float mReklammaTime;
	
	/// <summary>
	/// Opens the leaderboard once sign-in finishes, without checking success.
	/// </summary>
	void ProcessAuthentication (bool success) {
		Social.ShowLeaderboardUI();

	}

    void Start()
    {
		// Start the plugin first
		PlayGamesPlatform.Activate();

		// Then authenticate.  ProcessAuthentication will be called after authentication is complete.
		Social.localUser.Authenticate(ProcessAuthentication);
		
		
		// Removes the ad component from the main camera, so the interstitial lookup in loadLevel
		// later finds nothing to show.
		if(PlayerData.instance().getNonAd()) {
			ShowAdMob reklama = GameObject.Find("Main Camera").GetComponent<ShowAdMob>();
			if(reklama != null) {
				reklama.hideBanner();
				Destroy(reklama);
			}
		}
		
		Screen.sleepTimeout = 0;
		
		mBackScene = Instantiate(Resources.Load("MaxScene/Background/bakground")) as GameObject;
		mBackScene.transform.localPosition = new Vector3(0, 0, 20);
		
		if(PlayerData.instance().getExtra()) {
			mXMLLevel = new XMLLevel(Resources.Load(fileNameGameDataFull) as TextAsset, "Levels/");
		}
		else {
			mXMLLevel = new XMLLevel(Resources.Load(fileNameGameData) as TextAsset, "Levels/");
		}
		PlayerData.instance().setStaticData(mXMLLevel);
		
		mainMenu();
		
		getX(5.0f);
		
		Sounds.playMusic();
    }
	
	void otherGames() {
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		OtherGames iOtherGames = mActiveScene.AddComponent<OtherGames>();
		iOtherGames.fBack += mainMenu;
	}
	
	void getX(float x) {
		x = 0.0f;
	}
	
	/// <summary>
	/// Shows or hides the play-field background; mBackScene has to exist first, which Start ensures
	/// before it opens any screen.
	/// </summary>
	void setPlayBack(bool inBool) {
		mBackScene.transform.Find("g_background_play").gameObject.renderer.enabled = inBool;
	}
	
	void Update() {
		mReklammaTime += Time.deltaTime;
	}
	
	void continueView() {
		LogGame iLogGame = LogGame.createFromString(PlayerData.instance().getGameNotComplited());
		
		// With no saved unfinished game, goes straight to chapter choice instead of the continue
		// screen.
		if(iLogGame == null) {
			selectChapter();
			return;
		}
		
		setPlayBack(true);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		ContinueGame iContinueGame = mActiveScene.AddComponent<ContinueGame>();
		iContinueGame.mLogGame = iLogGame;
		iContinueGame.fNew += selectChapter;
		iContinueGame.fBack += mainMenu;
		iContinueGame.mXMLLevels = mXMLLevel;
		iContinueGame.fContinue += continueGamePole;
	}
	
	
	void continueGamePole() {
		LogGame iLogGame = LogGame.createFromString(PlayerData.instance().getGameNotComplited());
		// The saved game is read again at this point; without one, the last chosen level simply
		// reloads.
		if(iLogGame == null) {
			loadLevel();
			return;
		}
		
		// The log is passed only after loadLevel has put the new Pole in mActiveScene.
		loadLevel(iLogGame.mChapter, iLogGame.mLevel);
		Pole iPole = mActiveScene.GetComponent<Pole>();
		iPole.setLogGame(iLogGame);
	}
	void mainMenu() {
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		MainMenu iMainMenu = mActiveScene.AddComponent<MainMenu>();
		iMainMenu.fPlay += continueView;
		iMainMenu.fHelp += needHelp;
		iMainMenu.fSetting += showSettings;
		iMainMenu.fInfo += infoView;
		iMainMenu.fGameCenter += showGamCenter;
        iMainMenu.fOtherGame += otherGames;
	}
	
    void showGamCenter()
    {
        new LogicGameCenter();

    }
	void infoView() {
		
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		InformationView iInformationView = mActiveScene.AddComponent<InformationView>();
		iInformationView.fBack += mainMenu;
	}
	/// <summary>
	/// Stores the chapter so later calls with no arguments and loadLevel reuse it.
	/// </summary>
	void selectLevel(int inChapter) {
		mChapter = inChapter;
		selectLevel();
	}
	void selectLevel() {
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		SelectLevels iSelectLevels = mActiveScene.AddComponent<SelectLevels>();
		iSelectLevels.mXMLLevels = mXMLLevel;
		iSelectLevels.mChapter = mChapter;
		iSelectLevels.fSelectLevel += loadLevel;
		iSelectLevels.fBack += selectChapter;
	}
	void loadLevel(int inChapter, int inLevel) {
		setPlayBack(true);
		mChapter = inChapter;
		mLevel = inLevel;
		
		// Running past a chapter's end goes back to chapter choice; with 10 levels, loadLevelNext
		// from level 9 asks for 10 and lands there.
		if(mLevel >= mXMLLevel.getLevelCountinChapter(mChapter)) {
			selectChapter();
			return;
		}
		Destroy(mActiveScene);
		
		// Each pair of chapters shares one skin prefab, which must carry a Pole component,
		// covering chapters 0 through 5.
		if(mChapter == 0 || mChapter == 1) {
			mActiveScene = Instantiate(Resources.Load("SkinChapters/Skin1")) as GameObject;
		} else if(mChapter == 2 || mChapter == 3) {
			mActiveScene = Instantiate(Resources.Load("SkinChapters/Skin2")) as GameObject;
		} else if(mChapter == 4 || mChapter == 5) {
			mActiveScene = Instantiate(Resources.Load("SkinChapters/Skin3")) as GameObject;
		}
		
		
		Pole iPole = mActiveScene.GetComponent<Pole>();
		iPole.mXMLLevel = mXMLLevel;
		iPole.indexLevel = inLevel;
		iPole.indexChapter = inChapter;
		iPole.fEndGame += endLevel;
		iPole.fMainMenu += mainMenu;
		iPole.fSelectLevel += selectLevel;
		iPole.fHelp += needHelp;
		iPole.fRestart += loadLevel;
		iPole.fTutor += poleTutor;
		
		// The ad is shown at most once per 120 seconds of play, counted only when a level loads;
		// after 130 seconds the timer resets to 0 and the ad shows.
		if(mReklammaTime > 120) {
			mReklammaTime = 0;
			ShowAdMob reklama = GameObject.Find("Main Camera").GetComponent<ShowAdMob>();
			if(reklama != null) {
				reklama.showInterstitial();
			}
		}
	}
	/// <summary>
	/// Reloads the current level first, because setTutor must act on the newly created Pole.
	/// </summary>
	void poleTutor() {
		loadLevel();
		Pole iPole = mActiveScene.GetComponent<Pole>();
		iPole.setTutor();
	}
	void loadLevel() {
		loadLevel(mChapter, mLevel);
	}
	void loadLevelNext() {
		loadLevel(mChapter, mLevel + 1);
	}
	void endLevel() {
		setPlayBack(false);
		PlayerData.instance().saveGameNotComplited(string.Empty);
		// The finished Pole is read before selectLevel replaces mActiveScene, otherwise its
		// chapter and level would be lost.
		Pole iPole = mActiveScene.GetComponent<Pole>();
		PlayerData.instance().setComplitedLevel(iPole.indexChapter, iPole.indexLevel);
		selectLevel();
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		EndGame iEndGame = mActiveScene.AddComponent<EndGame>();
		iEndGame.mXMLLevels = mXMLLevel;
		iEndGame.mLevel = mLevel;
		iEndGame.mChapter = mChapter;
		iEndGame.mPoint = 100;
		iEndGame.fSelect += selectLevel;
		iEndGame.fReplay += loadLevel;
		iEndGame.fNext += loadLevelNext;
		
	}
	void needHelp() {
		
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		Shop iShop = mActiveScene.AddComponent<Shop>();
		iShop.mXMLLevels = mXMLLevel;
		iShop.fBack += mainMenu;
	}
	void showSettings() {
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		Settings iSettings = mActiveScene.AddComponent<Settings>();
		iSettings.mXMLLevels = mXMLLevel;
		iSettings.fBack += mainMenu;
	}
	
	
	void returnHelp() {
		
	}
	void selectChapter() {
		// The first request for chapter choice turns off the first-start flag and opens the
		// tutorial on the level at mChapter and mLevel instead.
		if(PlayerData.instance().getFirstStart()) {
			PlayerData.instance().setFirstStart(false);
			poleTutor();
			return;
		}
		setPlayBack(false);
		Destroy(mActiveScene);
		mActiveScene = new GameObject();
		mActiveScene.transform.parent = transform;
		SelectChapter iSelectChapter = mActiveScene.AddComponent<SelectChapter>();
		iSelectChapter.mXMLLevels = mXMLLevel;
		iSelectChapter.fSelectChapter += selectLevel;
		iSelectChapter.fBack += mainMenu;
	}
}
