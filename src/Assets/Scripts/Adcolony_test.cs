/*
 * Configures the AdColony SDK on start and plays a zone's video only when one is available. The
 * game is paused just before playback, and resumed from the finish callback whether or not the ad
 * was shown.
 */
using UnityEngine;

public class Adcolony_test : MonoBehaviour {

    public static Adcolony_test instancia = null;

    void Start () 
    {
        instancia = this;

        // The finish callback is assigned before Configure, so it is in place before any video can
        // end.
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.Configure("version:1.0,store:google","YOUR_ADCOLONY_APP_ID", new string[] {"YOUR_ADCOLONY_ZONE_ID"});
	}

   public void AC_PlayVideo(string zoneId)
   {

        if(AdColony.IsVideoAvailable(zoneId))
        {

            Debug.Log("Playing AdColony Video");
            GameManager.instance.pauseGame();
                AdColony.ShowVideoAd(zoneId);        
        }
        else
        {

            Debug.Log("Video Not Available");
           
        }



   }


 void OnVideoFinished (bool ad_was_shown)
    {


        Debug.Log("On Video AdColony Finished");
        GameManager.instance.resumeGame();
    }

 


}
