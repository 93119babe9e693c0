/*
 * Shows a scrollable list of other games built from a text file fetched over HTTP. Start picks a
 * language-specific key (mFile), hides the ad banner, places the panel prefab, and launches
 * sendToServer. That coroutine retries until the download succeeds, stores the text in
 * Localization under mFile, and calls refreshGames. refreshGames builds one frame per game, starts
 * loadPic for each frame's icon, and makes each frame a KButton. Clicking a frame opens its
 * Android URL; the back button or Escape raises fBack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class OtherGames : MonoBehaviour {
    public event EventHandler1 fSelectLevel;
    public event EventHandler fBack;
    public delegate void EventHandler1(int inChapter, int inLevel);
    public delegate void EventHandler();
    
    public XMLLevel mXMLLevels;
    public int mChapter;

    private int mLevel;
    private GameObject aMM;
    private GameObject mGOScroll;

    string mPrefix;
    string mFile;

    void Start() {
        // Russian gives server/text.xml and any other language server/text_en.xml; the string
        // serves as the key under which the downloaded text is stored and read back.
        if(Application.systemLanguage == SystemLanguage.Russian) {
            mPrefix = string.Empty;
        }
        else {
            mPrefix = "_en";
        }

        mFile = "server/text" + mPrefix + ".xml";

        // The banner is hidden only if the object named Main Camera carries a ShowAdMob component.
        ShowAdMob aAds = GameObject.Find("Main Camera").GetComponent<ShowAdMob>();
        if(aAds != null) {
            aAds.hideBanner();
        }

        // Empty holder parented under the panel so all game frames move together and can take a
        // KScroll later.
        mGOScroll = new GameObject();

        aMM = Instantiate(Resources.Load("MaxScene/OtherGame/other_max")) as GameObject;
        aMM.transform.parent = transform;
        aMM.transform.localPosition = new Vector3(-3.63f, 0.58f, 0);
        aMM.transform.localRotation = Quaternion.Euler(new Vector3(90, 180, 0));
        aMM.transform.localScale = new Vector3(0.71f, 0.71f, 0.71f);
        aMM.transform.Find("g_background").localScale = new Vector3(1f, 3.65f, 1f);


        // oc_cut is removed and the back button gets its own KButton before any game frame exists.
        Destroy(aMM.transform.Find("oc_cut").gameObject);
        aMM.transform.Find("ab_back").gameObject.AddComponent<KButton>().OnClick += onButtonBack;

        mGOScroll.transform.parent = aMM.transform;
        mGOScroll.transform.localPosition = Vector3.zero;
        mGOScroll.transform.localRotation = Quaternion.identity;

        StartCoroutine(sendToServer());
    }

    private IEnumerator sendToServer()
    {
        WWW aSendAndGet = new WWW("http://203.0.113.56/bridera/texts.xml");
        yield return aSendAndGet;
        // On any error the coroutine starts a fresh copy of itself and ends, so requests repeat
        // with no delay or limit until one succeeds.
        if (aSendAndGet.error != null)
        {
            StartCoroutine(sendToServer());
            yield break;
        }

        // The downloaded text is registered under mFile, which is the key refreshGames and onClick
        // read through.
        Localization.instance().setFileData(mFile, aSendAndGet.text);
        refreshGames();
    }

    private IEnumerator loadPic(GameObject inGO, string inName)
    {
        WWW aSendAndGet = new WWW("http://203.0.113.56/bridera/"+ inName);
        yield return aSendAndGet;
        // A failed icon download is dropped and the frame keeps its prefab material.
        if (aSendAndGet.error != null)
            yield break;

        Texture2D aTex = aSendAndGet.texture;
        // The material is copied so the downloaded texture replaces _MainTex on this frame only.
        Material aNewMat = new Material(inGO.transform.Find("o_icon").renderer.material);
        aNewMat.SetTexture("_MainTex", aTex);

        inGO.transform.Find("o_icon").renderer.material = aNewMat;
    }
   
    private void refreshGames() {
        XmlAttributeCollection anAttr;
        
        anAttr = 
            Localization.instance().getParam(mFile, "Game");

        // Without a count attribute on the Game entry nothing is built, not even the title.
        if(anAttr["count"] == null)
            return;

        // Spacing between frames along local z: frame 0 sits at -3.86, frame 1 at -2.22, frame 2
        // at -0.58.
        const float MF = 1.64f;

        int aCount = System.Convert.ToInt32(anAttr["count"].Value);
        Work.addText(aMM.transform.Find("t_title"), Localization.instance().getParam(mFile, "MainWin.title"));
        // The text is added as a child, then the placeholder's own renderer is removed; name and
        // description below get the same treatment.
        Destroy(aMM.transform.Find("t_title").renderer);

        for (int i = 0; i < aCount; i++) {
            GameObject aGO = Instantiate(Resources.Load("MaxScene/OtherGame/other_frame")) as GameObject;
            aGO.transform.parent = mGOScroll.transform;
            aGO.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            aGO.transform.localPosition = new Vector3(0, 2.24f, -3.86f + i * MF);
            // The name doubles as the key onClick looks up, e.g. Game.game2_setting for i = 2.
            aGO.name = "Game.game" + i + "_setting";

            Work.addText(aGO.transform.Find("t_gamename"), Localization.instance().getParam(mFile, "Game.game" + i));
            Work.addText(aGO.transform.Find("t_gamedesc"), Localization.instance().getParam(mFile, "Game.game" + i + "_description"));

            Destroy(aGO.transform.Find("t_gamename").renderer);
            Destroy(aGO.transform.Find("t_gamedesc").renderer);

            XmlAttributeCollection anAttrir =
            Localization.instance().getParam(mFile, "Game.game" + i + "_setting");
            // The new and free badges stay only when their attribute exists and is not "0".
            if (anAttrir["new"] == null || anAttrir["new"].Value == "0") {
                Destroy(aGO.transform.Find("g_new").gameObject);
            }

            if (anAttrir["free"] == null || anAttrir["free"].Value == "0") {
                Destroy(aGO.transform.Find("g_free").gameObject);
            }

            // pic is read without a null check, so each _setting entry must carry it.
            StartCoroutine(loadPic(aGO, anAttrir["pic"].Value));

            aGO.AddComponent<KButton>().OnClick += onClick;
        }

        // Scrolling is added only beyond seven games; for 10 games the length is 1.83 + 2.309858 *
        // 2 = 6.449716, passed negated.
        if (aCount > 7) {
            float aLength = 1.83f + 2.309858f * (aCount-8);
            KScroll aScroll = mGOScroll.AddComponent<KScroll>();
            aScroll.setLenght(-aLength);
            aScroll.mCoor = 1;
            aScroll.mInverse = -1;
        }
    }

    void onClick(KButton inTarget) {
        XmlAttributeCollection anAttr;
        anAttr = Localization.instance().getParam(mFile, inTarget.gameObject.name);
        // A frame whose entry has no url_android does nothing when clicked.
        if(anAttr["url_android"] != null) {
            Application.OpenURL(anAttr["url_android"].Value);
        }
    }

    void onButtonBack(KButton inData) {
        // The banner comes back on leaving unless PlayerData reports the no-ads flag.
        if(!PlayerData.instance().getNonAd()) {
            ShowAdMob aAds = GameObject.Find("Main Camera").GetComponent<ShowAdMob>();
            if(aAds != null) {
                aAds.showBanner();
            }
        }
        fBack();
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape))
            fBack();
    }
}
