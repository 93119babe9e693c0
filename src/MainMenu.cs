/*
 * Builds the main menu from a prefab, keeps one logo by system language, and routes every button
 * found by CusButton through onButton, which forwards most presses straight to the matching public
 * event. The play button instead latches mState and calls mKAC.play; the controller's
 * fOnBeginAnimation callback then raises fPlay. The Facebook button runs a chain: FB.Init, then
 * FB.Login from the init callback, then FB.Feed with localized texts once the login reports a
 * signed-in user. Escape quits the application from any state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class MainMenu : MonoBehaviour {
    private string aLog = string.Empty;
    private string mState = string.Empty;
    private Animator aAnim;
    private GameObject aMM;
    public event EventHandler fPlay;
    public delegate void EventHandler();
    public event EventHandler fHelp;
    public event EventHandler fSetting;
    public event EventHandler fGameCenter;
    public event EventHandler fInfo;
    public event EventHandler fOtherGame;

    private int mBeginState;
    private int mPlayState;
    private int mEndPlayState;
    private KAnimationController mKAC;

    private bool isInit = false;

    void Start() {
        aMM = Instantiate(Resources.Load("MaxScene/scene1/main_menu")) as GameObject;
        // Exactly one logo child is kept: a Russian system language removes g_logo_en so g_logo_ru
        // shows, and any other language removes g_logo_ru.
        if(Application.systemLanguage == SystemLanguage.Russian) {
            DestroyImmediate(aMM.transform.Find("g_logo_en").gameObject);
        }
        else {
            DestroyImmediate(aMM.transform.Find("g_logo_ru").gameObject);
        }

        aMM.transform.parent = transform;
        mKAC = aMM.AddComponent<KAnimationController>();
        // onEndAnim is hooked to fOnBeginAnimation, not fOnEndAnimation as on the other screens,
        // so fPlay fires on the controller's begin event.
        mKAC.fOnBeginAnimation += onEndAnim;
        // playBack runs once during setup, while play is used later for the b_play transition.
        mKAC.playBack();

        List<KButton> aList = CusButton.setFindButtons(aMM.transform);
        for (int i = 0; i < aList.Count; i++) {
            aList[i].OnClick += onButton;
            // Only b_othergames gets a localized caption added under its transform.
            if(aList[i].name == "b_othergames")
                Work.addText(aList[i].transform, Localization.instance().getParam("Texts", "MainMenu.another"));
        }
    }


    void onButton(KButton inTarget) {
        string s = inTarget.name;
        // Once b_play has set mState, every later press is ignored; nothing in this class clears
        // it again.
        if(mState != string.Empty)
            return;

        switch(s) {
            case "b_facebook":
                CallFBInit();
                break;

            case "b_twitter":
                XmlAttributeCollection anAttr;
                // The tweet text is the "text" attribute of the PostMessage.twitter entry.
                anAttr = Localization.instance().getParam("Texts", "PostMessage.twitter");
                TwitterSender.doTweet(anAttr["text"].Value);
                break;

            case "b_information":
                fInfo();
                break;
            case "b_leaderboard":
                 fGameCenter();
                break;
            case "b_settings":
                 fSetting();
                break;
            case "b_shop":
                 fHelp();
                break;

            // Only b_play changes state and waits for the animation; every other case raises its
            // event immediately.
            case "b_play":
                mState = s;
                mKAC.play();
                break;
            case "b_othergames":
                fOtherGame();
                break;
        }
    }
    
    /// <summary>
    /// Reached through the controller callback set in Start, so fPlay follows the animation rather
    /// than the click.
    /// </summary>
    void onEndAnim() {
        fPlay();
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

    void OnGUI()
    {
    }

    private void feedFacebook() {
        CallFBInit();
    }

    private void CallFBInit()
    {
        // OnHideUnity only logs; OnInitComplete continues the chain to the login step.
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        CallFBLogin();
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    private void CallFBLogin()
    {
        // Asks for the email and publish_actions permissions; the outcome arrives in
        // LoginCallback.
        FB.Login("email,publish_actions", LoginCallback);
    }

    private void LogCallback(FBResult result)
    {
    }

    void LoginCallback(FBResult result) {
        // Nothing is posted unless the login ended with a signed-in user.
        if (!FB.IsLoggedIn)
            return;
        
        aLog = "NICE!!! LOGINED \n";
        // Posts only when the result has no error; the link name, caption, description and picture
        // all come from attributes of PostMessage.facebook.
        if (result.Error == null) {
            XmlAttributeCollection anAttr;
            anAttr = Localization.instance().getParam("Texts", "PostMessage.facebook");
            
            string name = anAttr["lingName"].Value;
            string linkCaption = anAttr["linkCaption"].Value;

            FB.Feed(
                linkName: name,
                linkCaption: linkCaption,
                linkDescription: anAttr["linkDescription"].Value,
                picture: anAttr["picture"].Value,
                callback: LogCallback
            );
        }
        
    }

    private void CallFBLogout()
    {
        FB.Logout();
    }
}
