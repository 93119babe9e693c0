/*
 * Chapter selection screen built from two prefabs, each with its own KAnimationController. Start
 * turns every button except b__back into a chapter tile: a g_no prefab goes into the button's
 * first child, and its PBForGO gets progress and localized texts, with a running counter as the
 * chapter index. A press latches mState and plays both controllers backwards. When the main
 * controller reports the end, onEndAnim maps the latched name to fBack or fSelectChapter and
 * clears the state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectChapter : MonoBehaviour {
    public event EventHandler1 fSelectChapter;
    public event EventHandler fBack;
    public delegate void EventHandler1(int inChapter);
    public delegate void EventHandler();
    
    public XMLLevel mXMLLevels;

    private string mState = string.Empty;


    private GameObject aMM1;
    private GameObject aMM;
    private KAnimationController mKAC;
    private KAnimationController mKAC1;

    void Start() {
        aMM1 = Instantiate(Resources.Load("MaxScene/Chapters/chapters_ex")) as GameObject;
        aMM1.transform.parent = transform;
        // Both prefabs stay inactive during setup and are enabled together at the end of Start.
        aMM1.SetActive(false);
        mKAC1 = aMM1.AddComponent<KAnimationController>();

        aMM = Instantiate(Resources.Load("MaxScene/Chapters/chapters")) as GameObject;
        aMM.SetActive(false);
        aMM.transform.parent = transform;
        mKAC = aMM.AddComponent<KAnimationController>();
        mKAC.fOnEndAnimation += onEndAnim;

        List<KButton> aList = CusButton.setFindButtons(aMM.transform);
        // Counts only non-back buttons, so chapter indices follow the order CusButton returns the
        // buttons.
        int aCategory = 0;
        for(int i = 0; i < aList.Count; i++) {
            aList[i].OnClick += onButton;
            if(aList[i].name != "b__back") {
                GameObject aGO = Instantiate(Resources.Load("MaxScene/Chapters/g_no")) as GameObject;
                // The placeholder's renderer and children are removed so only the g_no tile shows
                // inside it.
                DestroyImmediate(aList[i].transform.GetChild(0).renderer);
                Work.removeChildren(aList[i].transform.GetChild(0).gameObject);
                aGO.transform.parent = aList[i].transform.GetChild(0);
                aList[i].transform.GetChild(0).localRotation = new Quaternion(0, 0, 0, 0);
                aGO.transform.localPosition = new Vector3(0, 0, 0);
                aGO.transform.localRotation = new Quaternion(0, 0, 0, 0);
                aGO.transform.Rotate(new Vector3(0, 0, 3.7f));

                PBForGO aRef = aGO.GetComponent<PBForGO>();
                // Chapter progress from PlayerData decides which of the tile's text fields is
                // visible.
                aRef.setProgress(PlayerData.instance().getComplitedChapter(aCategory));
                aRef.setText(aList[i].gameObject.name);

                Work.setTextParam(aRef.getText(), Localization.instance().getParam("Texts", "Chapter." + "chapter" + aCategory));
                // The _level text becomes the field PBForGO shows while the chapter has no
                // progress.
                aRef.setTextField(Work.addText(aRef.getText().transform, Localization.instance().getParam("Texts", "Chapter." + "chapter" + aCategory + "_level")));
                Work.addText(aRef.getText().transform, Localization.instance().getParam("Texts", "Chapter." + "chapter" + aCategory + "_count"));

                // The progress label becomes PBForGO's percentage field, shown only when progress
                // is above zero.
                aRef.setTextFieldProgress(Work.addText(aRef.getText().transform, Localization.instance().getParam("Texts", "Chapter." + "progress")));

                aCategory++;
            }
        }

        aMM.SetActive(true);
        aMM1.SetActive(true);
    }

    void onButton(KButton inTarget) {
        string s = inTarget.name;
        // b_extra never reacts, and any press while a transition is pending is ignored.
        if(mState != string.Empty || s == "b_extra")
            return;

        mKAC.playBack();
        mKAC1.playBack();
        mState = s;
    }

    /// <summary>
    /// Only mKAC reports the end; mKAC1 plays in parallel without a callback.
    /// </summary>
    void onEndAnim() {
        switch(mState) {
            case "b__back":
                fBack();
                break;
            // Button names map to chapter indices 0 to 5 in the order listed.
            case "b_5_5_1":
                fSelectChapter(0);
                break;
            case "b_5_5_2":
                fSelectChapter(1);
                break;
            case "b_6_6_1":
                fSelectChapter(2);
                break;
            case "b_6_6_2":
                fSelectChapter(3);
                break;
            case "b_7_7_1":
                fSelectChapter(4);
                break;
            case "b_7_7_2":
                fSelectChapter(5);
                break;

        }

        // Cleared after any name, including ones with no case, so the screen accepts input again.
        mState = string.Empty;
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
            fBack();
    }

    void OnGUI()
    {
    }
}
