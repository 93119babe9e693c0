using UnityEngine;

public class Anim : MonoBehaviour {
	
	// Use this for initialization

	void Start () {

		animation.Play();
		animation.wrapMode = WrapMode.Loop;
		GameObject skinner = Instantiate(Resources.Load("MaxScene/scene1/g_azure")) as GameObject;
		skinner.transform.parent = transform;
		skinner.transform.localPosition = new Vector3(0,0,0);
	}

	// Update is called once per frame
	void Update () {
			// Scrubs the clip by elapsed time, so one loop lasts ten times the clip length in
			// seconds.
			animation["Take 001"].time = Time.time/10;
	}
}
