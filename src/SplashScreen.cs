/*
 * Counts down 1.5 seconds of frame time, then destroys its own object and adds a secondLive to
 * Main Camera with the game data file names and language "ru".
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
    private bool mStop;
    private float mTime = 1.5f;

	void Start () {
	}
	
	void Update () {
        if(!mStop)
        {
            mTime -=Time.deltaTime;
            if(mTime < 0)
            {
                Destroy(gameObject);
                // mStop stops the block from running again in frames before the destroy takes
                // effect.
                mStop = true;

                secondLive aSL = GameObject.Find("Main Camera").AddComponent<secondLive>();
                aSL.fileNameGameData = "GameData";
                aSL.fileNameGameDataFull = "GameData_full";

                aSL.language = "ru";
            }
        }
	}
}
