/*
 * Makes a cut flower fall. Start puts an empty wrapper beside the flower and places an instance of
 * the board's falling-ball prefab in it. It moves the flower under that ball's rotation child and
 * adds a particle effect chosen by the flower's name. Update removes the wrapper once the ball's
 * animation leaves its drop state.
 */
using UnityEngine;

public class Falling : MonoBehaviour {
    private Animator mAnimator;
    private GameObject mGO;

	private void Start () {
        GameObject aParent = base.gameObject.transform.parent.parent.parent.gameObject;
        Pole aPole = aParent.GetComponent<Pole>();

        mGO = new GameObject();
        Work.setParentOfChild(base.gameObject.transform.parent.gameObject, mGO);

        mGO.transform.localPosition = new Vector3(0, 0, 0);

        GameObject aFastBall = Instantiate(aPole.FallingBall) as GameObject;
        Work.setParentOfChild(mGO, aFastBall);

        Destroy(aFastBall.transform.Find("rotation").gameObject.renderer);
        Work.setParentOfChild(aFastBall.transform.Find("rotation").gameObject, base.gameObject);


        GameObject aSmoke = Instantiate(Work.getParticleOfFlower(base.gameObject.name)) as GameObject;
        Work.setParentOfChild(base.gameObject, aSmoke);

        mAnimator = aFastBall.GetComponent<Animator>();
	}
	
	private void Update () {
        if (!mAnimator) {
            return;
        }

        AnimatorStateInfo aStateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        int aStateDrop = Animator.StringToHash("Base Layer.drop");

        if (aStateDrop != aStateInfo.nameHash) {
            // After Start, mGO is an ancestor of the flower, so destroying it also removes the
            // flower and its smoke.
            Destroy(mGO);
        }
	
	}

}
