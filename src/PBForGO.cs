/*
 * Drives a chapter tile's progress bar and its two optional text objects. The KProgressBar is
 * created lazily by whichever of setProgress or setTextFieldProgress runs first. The field given
 * to setTextField shows only while the bar is hidden, and the percentage field only while it is
 * visible. Passing a new object to either setter destroys the one it replaces.
 */
using UnityEngine;

public class PBForGO : MonoBehaviour {
    KProgressBar mConProg;
    GameObject mGO;
    GameObject mGOProg;

    void createLogic() {
        mConProg = transform.Find("progressBar").Find("g_progress").gameObject.AddComponent<KProgressBar>();
        // Fixed fill geometry, in the units KProgressBar works with.
        mConProg.mBegX = 24f;
        mConProg.mEndX = 19f;
        mConProg.mLenghtX = 256;
    }

    public void setProgress(float inProgress) {
        if(mConProg == null)
            createLogic();

        mConProg.setProgressBar(inProgress);
        // Progress of zero or less hides the bar; 0.25 shows it and writes 25%.
        transform.Find("progressBar").gameObject.SetActive(inProgress > 0);
        
        if(mGO) {
            // The plain text field is the inverse of the bar, so a chapter with no progress shows
            // text instead of 0%.
            mGO.SetActive(!(inProgress > 0));            
        }
        

        if(mGOProg) {
            mGOProg.GetComponent<TextMesh>().text = Mathf.Round(inProgress * 100) + "%";
        }
        
    }

    public void setText(string inText) {
        TextMesh aTM = transform.Find("t_text").GetComponent<TextMesh>();
        aTM.text = inText;
    }

    public GameObject getText() {
        return transform.Find("t_text").gameObject;
    }

    public void setTextField(GameObject inGO) {
        if(mGO) {
            Destroy(mGO);
        }

        mGO = inGO;

        if(mGO) {
            // Copies the bar's current active state, so setProgress must run first for this to be
            // correct.
            mGO.SetActive(!transform.Find("progressBar").gameObject.activeSelf);
        }
    }

    public void setTextFieldProgress(GameObject inGO) {
        if(mConProg == null)
            createLogic();

        if(mGOProg) {
            Destroy(mGOProg);
        }

        mGOProg = inGO;

        if(mGOProg) {
            mGOProg.SetActive(transform.Find("progressBar").gameObject.activeSelf);
        }

        if(mGOProg) {
            // Shows the bar's stored scale as a rounded percent, e.g. 0.456 becomes 46%.
            mGOProg.GetComponent<TextMesh>().text = Mathf.Round(mConProg.mScale*100) + "%";
        }
    }

}
