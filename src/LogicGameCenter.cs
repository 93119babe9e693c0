/*
 * Reports achievements through Unity's Social API and records each award in PlayerPrefs, so each
 * index is reported at most once per device.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;


public class LogicGameCenter
{
    public LogicGameCenter()
    {
        // Creating an instance only opens the platform leaderboard UI.
        Social.ShowLeaderboardUI();
    }
    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log("Got " + achievements.Length + " achievements");
        
        Action<bool> callback = delegate(bool result)
        {
            if (result)
	            Debug.Log("Successfully reported achievement progress");
            else
	            Debug.Log("Failed to report achievement");
        };
        Social.ReportProgress("ACHIEVEMENT_ID_0", 100, callback);
    }

    public static void setAchievement(int inIndex)
    {
        // The key is written before reporting, so a failed report is not retried later.
        if (!PlayerPrefs.HasKey("ach"+ inIndex))
        {
            PlayerPrefs.SetInt("ach" + inIndex, 1);
            // Valid indices are 0 to 9, and index 9 is the award for holding all of 0 through 8.
            string[] achId = new string[]{"ACHIEVEMENT_ID_0", "ACHIEVEMENT_ID_1", "ACHIEVEMENT_ID_2", "ACHIEVEMENT_ID_3", "ACHIEVEMENT_ID_4", "ACHIEVEMENT_ID_5", "ACHIEVEMENT_ID_6", "ACHIEVEMENT_ID_7", "ACHIEVEMENT_ID_8", "ACHIEVEMENT_ID_9"};
            Action<bool> callback = delegate(bool result)
	        {
		        if (result)
		        {
					Social.ShowLeaderboardUI();
			        Debug.Log("Successfully reported achievement progress");
		        }
		        else
			        Debug.Log("Failed to report achievement");
	        };
			Social.ReportProgress(achId[inIndex], 100, callback);


            bool isall = true;

            // Once keys 0 to 8 all exist, the call recurses for index 9, and that index's own key
            // guard stops any further recursion.
            for (int i = 0; i < 9; ++i)
            {
                if (!PlayerPrefs.HasKey("ach" + i))
                    isall = false;
            }
            if (isall)
                setAchievement(9);
        }
        
    }
}
