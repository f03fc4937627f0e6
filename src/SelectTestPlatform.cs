/*
 * Turns each popup's chosen item into its list index, stores that index as the matching
 * PlatformSettings enum value, marks the settings initialized and loads the Splash scene.
 */
using UnityEngine;

public class SelectTestPlatform : MonoBehaviour {
	
	public UIPopupList billing;
	public UIPopupList ads;
	public UIPopupList social;

	public void Accept () {

		for (int i = 0; i < ads.items.Count; i ++) {
			
			// Item order must match enum order; with no matching item the setting keeps its
			// earlier value.
			if(ads.selection == ads.items[i]){
				
				PlatformSettings.ads = (PlatformSettings.AdsSystem)i;
				break;
				
			}
			
		}

		for (int i = 0; i < billing.items.Count; i ++) {
			
			if(billing.selection == billing.items[i]){
				
				PlatformSettings.billing = (PlatformSettings.BillingSystem)i;
				break;
				
			}
			
		}
		
		for (int i = 0; i < social.items.Count; i ++) {
			
			if(social.selection == social.items[i]){
				
				PlatformSettings.social = (PlatformSettings.SocialSystem)i;
				break;
				
			}
			
		}
		
		PlatformSettings.initialized = true;

		Application.LoadLevel("Splash");
		
	}
	
}
