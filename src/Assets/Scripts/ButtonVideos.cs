/*
 * Asks VungleController to show an ad when this button is pressed down.
 */
using UnityEngine;

public class ButtonVideos : MonoBehaviour {

    
    public int amount = 500;

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            VungleController.instance.ShowAd();
            
        }
    }
}
