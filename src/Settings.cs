/*
 * Settings screen with music and sound check buttons and a back button. Start restores each check
 * button from PlayerPrefs, defaulting to on when no key is stored, and adds rotated localized
 * captions. Toggles are saved and applied to Sounds immediately. Any other press latches mState
 * and plays the controller backwards, and onEndAnim raises fBack only for b__back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Settings : MonoBehaviour {
    public event EventHandler1 fSelectChapter;
    public event EventHandler fBack;
    public delegate void EventHandler1(int inChapter);
    public delegate void EventHandler();
    
    public XMLLevel mXMLLevels;

    private string mState = string.Empty;

    private GameObject aMM;
    private KAnimationController mKAC;

    void Start() {
        aMM = Instantiate(Resources.Load("MaxScene/Settings/settings")) as GameObject;
        aMM.SetActive(false);
        aMM.transform.parent = transform;
        mKAC = aMM.AddComponent<KAnimationController>();
        mKAC.fOnEndAnimation += onEndAnim;

        List<KButton> aList = CusButton.setFindButtons(aMM.transform);
        for(int i = 0; i < aList.Count; i++) {
            aList[i].OnClick += onButton;
            // The casts require cb_music and cb_sound to be KCheckButton instances.
            if(aList[i].name == "cb_music") {
                // A stored 1 means on; any other value, e.g. 0, reads as off.
                if(PlayerPrefs.HasKey("music"))
                    (aList[i] as KCheckButton).mON = PlayerPrefs.GetInt("music") == 1;
                else
                    (aList[i] as KCheckButton).mON = true;
            } else if(aList[i].name == "cb_sound") {
                if(PlayerPrefs.HasKey("sound"))
                    (aList[i] as KCheckButton).mON = PlayerPrefs.GetInt("sound") == 1;
                else
                    (aList[i] as KCheckButton).mON = true;
            }
        }

        aMM.SetActive(true);


        // Captions are added after the prefab is active, each with a fixed z tilt of -5, -15 and
        // -10 degrees.
        GameObject aText = Work.addText(aMM.transform.Find("g_rope").Find("g_music"), Localization.instance().getParam("Texts", "Settings.music"));
        aText.transform.rotation = Quaternion.Euler(0, 0, -5);

        aText = Work.addText(aMM.transform.Find("g_rope").Find("g_sound"), Localization.instance().getParam("Texts", "Settings.sound"));
        aText.transform.rotation = Quaternion.Euler(0, 0, -15);
        
        aText = Work.addText(aMM.transform.Find("g_rope").Find("g_settings"), Localization.instance().getParam("Texts", "Settings.title"));
        aText.transform.rotation = Quaternion.Euler(0, 0, -10);
    }

    void onButton(KButton inTarget) {
        string s = inTarget.name;
        if(s == "cb_music") {
            // mON is read after the click, so it holds the state the player just chose, stored and
            // passed to Sounds as 1 or 0.
            PlayerPrefs.SetInt("music", (inTarget as KCheckButton).mON ? 1:0);
            Sounds.setMusic((inTarget as KCheckButton).mON ? 1:0);
            // Toggles return early, so they never start the exit animation or touch mState.
            return;
        }else if(s == "cb_sound") {
            PlayerPrefs.SetInt("sound", (inTarget as KCheckButton).mON ? 1:0);
            Sounds.setSound((inTarget as KCheckButton).mON ? 1:0);
            return;
        }
        
        // Presses while a transition is pending are ignored.
        if(mState != string.Empty)
            return;

        mKAC.playBack();
        mState = s;
    }

    void onEndAnim() {
        switch(mState) {
            case "b__back":
                fBack();
                 break;
        }

        // Cleared for any name so the screen reacts again.
        mState = string.Empty;
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
            fBack();
    }
}
