/*
 * Shop screen whose buttons are captioned from Shop.<button name> entries. A press latches mState
 * and plays the controller backwards. When it ends, onEndAnim starts the purchase tied to that
 * button through Unibiller and then raises fBack, so every path leaves the shop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Shop : MonoBehaviour {
    public event EventHandler1 fSelectChapter;
    public event EventHandler fBack;
    public delegate void EventHandler1(int inChapter);
    public delegate void EventHandler();
    
    public XMLLevel mXMLLevels;

    private string mState = string.Empty;

    private GameObject aMM;
    private KAnimationController mKAC;

    void Start() {
        aMM = Instantiate(Resources.Load("MaxScene/Shop/Shop_ex")) as GameObject;
        aMM.SetActive(false);
        aMM.transform.parent = transform;
        mKAC = aMM.AddComponent<KAnimationController>();
        mKAC.fOnEndAnimation += onEndAnim;

        List<KButton> aList = CusButton.setFindButtons(aMM.transform);
        for(int i = 0; i < aList.Count; i++) {
            aList[i].OnClick += onButton;
            // The caption goes under each button's first child, e.g. key Shop.b_noads.
            Work.addText(aList[i].transform.GetChild(0), Localization.instance().getParam("Texts", "Shop." + aList[i].name));
        }

        aMM.SetActive(true);
        Work.addText(aMM.transform.Find("g_shop"), Localization.instance().getParam("Texts", "Shop.title"));
    }

    void onButton(KButton inTarget) {
        string s = inTarget.name;
        // Presses during a pending transition are ignored.
        if(mState != string.Empty)
            return;

        mKAC.playBack();
        mState = s;
    }

    void onEndAnim() {
        PurchasableItem[] aPI;
        aPI = Unibiller.AllPurchasableItems;

        decimal aBall = 0;

        switch(mState) {
            case "b_back":
                fBack();
                break;
            case "b_help":
                Unibiller.initiatePurchase("2");
                break;
            case "b_all_help":
                Unibiller.initiatePurchase("3");
                break;
            // These three ids are bought only while GetCurrencyBalance returns 0 for them; b_help
            // and b_all_help start a purchase on every press.
            case "b_noads":
                aBall = Unibiller.GetCurrencyBalance("4");
                if(aBall == 0) {
                    Unibiller.initiatePurchase("4");
                }
                break;
            case "b_extra":
                aBall = Unibiller.GetCurrencyBalance("5");
                if(aBall == 0) {
                    Unibiller.initiatePurchase("5");
                }
                break;
            case "b_all":
                aBall = Unibiller.GetCurrencyBalance("6");
                if(aBall == 0) {
                    Unibiller.initiatePurchase("6");
                }
                break;
        }

        // Raised after the switch for every state, in addition to the call in the b_back case.
        fBack();
        mState = string.Empty;
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
            fBack();
    }
}
