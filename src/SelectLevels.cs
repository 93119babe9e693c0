/*
 * Level selection grid for chapter mChapter, which must be set before Start runs. Start creates
 * one button per level, copying mesh and material from the complete or normal template and
 * parenting it under that template, so completed and normal levels sit in two containers. The
 * templates then lose their own mesh components and each gets a KScroll. A press stores the target
 * name and level index and plays the controller backwards; onEndAnim dispatches fBack or
 * fSelectLevel once the animation ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectLevels : MonoBehaviour {
    public event EventHandler1 fSelectLevel;
    public event EventHandler fBack;
    public delegate void EventHandler1(int inChapter, int inLevel);
    public delegate void EventHandler();
    
    public Vector2 scrollPosition = Vector2.zero;
    public XMLLevel mXMLLevels;

    public int mChapter;
    private int mLevel;

    private string mState = string.Empty;

    private static string mNameLevelComl = "g_level_complete";
    private static string mNameLevelNorm = "g_level_normal";

    private GameObject aMM;
    private KAnimationController mKAC;


    void Start() {
        aMM = Instantiate(Resources.Load("MaxScene/Levels/Levels_ex")) as GameObject;
        aMM.SetActive(false);
        aMM.transform.parent = transform;

        mKAC = aMM.AddComponent<KAnimationController>();
        mKAC.fOnEndAnimation += onEndAnim;

        // The board title is localized per chapter, e.g. Levels.chapter2 for mChapter = 2.
        Work.addText(aMM.transform.Find("g_board"), Localization.instance().getParam("Texts", "Levels.chapter"+mChapter));

        GameObject aLevelComplete = aMM.transform.Find(mNameLevelComl).gameObject;
        GameObject aLevelNormal = aMM.transform.Find(mNameLevelNorm).gameObject;

        int LevelCountinChapter = mXMLLevels.getLevelCountinChapter(mChapter);

        int aY = 0;
        int aX = 0;
        for(int i = 0; i < LevelCountinChapter; i++) {
            GameObject aGO = new GameObject();
            aGO.AddComponent<MeshRenderer>();
            aGO.AddComponent<MeshFilter>();

            // Completion decides both the level's look and which template container it joins.
            if(PlayerData.instance().getComplitedLevel(mChapter, i)) {
                aGO.GetComponent<MeshRenderer>().material = aLevelComplete.renderer.material;
                aGO.GetComponent<MeshFilter>().mesh = aLevelComplete.GetComponent<MeshFilter>().mesh;
                aGO.transform.parent = aLevelComplete.transform;

                GameObject aText = Work.addText(aGO.transform, Localization.instance().getParam("Texts", "Levels.numberComplited"));
                // Labels are 1-based, so level index 0 shows 1.
                aText.GetComponent<TextMesh>().text = string.Empty + (i + 1);

            }
            else {
                aGO.GetComponent<MeshRenderer>().material = aLevelNormal.renderer.material;
                aGO.GetComponent<MeshFilter>().mesh = aLevelNormal.GetComponent<MeshFilter>().mesh;
                aGO.transform.parent = aLevelNormal.transform;

                GameObject aText = Work.addText(aGO.transform, Localization.instance().getParam("Texts", "Levels.numberNormal"));
                aText.GetComponent<TextMesh>().text = string.Empty + (i + 1);
            }

            // Five levels per row, 1.44 apart, toward negative x and y; i = 6 lands at aX = 1, aY
            // = 1, i.e. (-1.44, -1.44, 0).
            aGO.transform.localPosition = new Vector3(-aX * 1.44f, -aY * 1.44f, 0);
            aGO.transform.localRotation = Quaternion.identity;
            aGO.AddComponent<KButton>().OnClick += onButtonLevel;
            // mCount carries the zero-based level index back to onButtonLevel.
            aGO.GetComponent<KButton>().mCount = i;
            // The shared name "level" is what onEndAnim matches on.
            aGO.name = "level";

            aX++;
            if(aX > 4) {
                aX = 0;
                aY++;
            }
        }

        // Every KButton CusButton finds under the prefab is routed to onButton.
        List<KButton> aList = CusButton.setFindButtons(aMM.transform);
        for(int i = 0; i < aList.Count; i++) {
            aList[i].OnClick += onButton;
        }
      

        // The templates keep only their transforms and act as scroll containers for their levels.
        Destroy(aLevelNormal.GetComponent<MeshRenderer>());
        Destroy(aLevelNormal.GetComponent<MeshFilter>());
        Destroy(aLevelComplete.GetComponent<MeshRenderer>());
        Destroy(aLevelComplete.GetComponent<MeshFilter>());

        // 30 levels leave aY = 6, minus 4 gives 2, so both containers get a scroll length of 2.88.
        aY -= 4;
        aLevelComplete.AddComponent<KScroll>().setLenght(aY * 1.44f);
        aLevelNormal.AddComponent<KScroll>().setLenght(aY * 1.44f);

        aMM.SetActive(true);
    }

    void onEndAnim() {
        switch(mState) {
            case "b_back":
                fBack();
                break;
            case "level":
                fSelectLevel(mChapter, mLevel);
                break;
        }

        // Cleared after dispatch so a later press starts from no state.
        mState = string.Empty;
    }

    void onButtonLevel(KButton inData) {
        // Sets mState to "level" and keeps the index for fSelectLevel.
        mState = inData.gameObject.name;
        mLevel = inData.mCount;
        mKAC.playBack();
    }

    /// <summary>
    /// No check on mState: each press replaces the pending target and calls playBack again.
    /// </summary>
    void onButton(KButton inTarget) {
        string s = inTarget.name;
        mState = s;

        mKAC.playBack();
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
            fBack();
    }

    void OnGUI()
    {
    }
}
