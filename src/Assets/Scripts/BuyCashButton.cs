/*
 * On press, starts a Google in-app purchase of the product named by remoteName, then refreshes the
 * cash panel's stats if that panel instance exists.
 */
using UnityEngine;

public class BuyCashButton : MonoBehaviour
{
    public int amount;
    public string remoteName = string.Empty;

    private void OnPress(bool isDown)
    {
        if (isDown) {
            GoogleIAB.purchaseProduct(remoteName);
			
			if(SingletonBehaviour<PanelCash>.instance != null)
			{ 
				SingletonBehaviour<PanelCash>.instance.UpdateStats();
			}
        }
    }
}
