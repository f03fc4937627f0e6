/// <summary>
/// Holds static choices of ads, billing and social back ends. Init switches them to Admob and
/// Google services unless initialized is already true.
/// </summary>
public class PlatformSettings {
	/// <summary>
	/// Defines ads system to use.
	/// </summary>
	public enum AdsSystem {
		None,
		Admob
	}
	
	/// <summary>
	/// Defines billing system to use.
	/// </summary>
	public enum BillingSystem {
		None,
		Google,
		Fortumo,
		PlayPhone,
		Amazon,
		AmazonPPD
	}
	
	
	public enum SocialSystem {
		None,
		Google,
		PlayPhone,
		GameCircle
	}
		
	public static AdsSystem ads;
	/// <summary>
	/// Billing stays None until Init runs.
	/// </summary>
	public static BillingSystem billing = BillingSystem.None;
	public static SocialSystem social;
	public static bool initialized = false;
	public static bool AmazonBlockade = false;
	
	public static void Init(){				
		if( !initialized ){			
			ads = AdsSystem.Admob;
			billing = BillingSystem.Google;
			social = SocialSystem.Google;
			AmazonBlockade = false;	
		}
	}
}
