using UnityEngine;
using System.IO;
using System.Xml;
using System;

public class Loading : MonoBehaviour
{
    public UILabel loadingLabel;

    public GameObject BillingManager;
	
	private int counter = 0;

	void Update()
	{
		if(counter < 5)	//Load all first before the Billing Manager (in order to set up the correct language)
		{
			counter++;
			return;
		}
		else if(counter > 5)
			return;
		
		counter++;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AudioListener.volume =  PlayerPrefs.GetFloat("SoundVolume", 1.0f);

        int id = LanguageID();

        // Build the language pack for the translator to use
        TextAsset textsAsset = (TextAsset)Resources.Load("gameTexts");
		LanguagePack.Create(new MemoryStream(textsAsset.bytes), id);

		loadingLabel.text = LanguagePack.GetTranslatedString("TID_LOADING");

        // Create the PlatformSettings class and make sure things are available
        PlatformSettings.Init();
        AdrenalineRushSocialScript.Init();
        FlurryAndroid.StartSession();

        FacebookAndroid.init(true);

        // only call google messaging if we are using google
        if (PlatformSettings.billing == PlatformSettings.BillingSystem.Google) {
			
			GoogleCloudMessaging.checkForNotifications();       // make sure we can receive notifications from the server
			GoogleCloudMessaging.register("YOUR_GCM_SENDER_ID");
			
			GetTextFromURL("http://www.quamelixgames.com/ARMD_NEWS/news_google.xml");
		}
            
		
        BillingManager.SetActive(true);

        SocialInterface.Activate();
		
		AdsManager.Init();
		
		Invoke("Load",5f);
    }

    public static int LanguageID()
    {
        int id = 0;
        string languageName = Application.systemLanguage.ToString();

		if(languageName == "German") 
			id = 1;
        else if(languageName == "French")
            id = 2;
        else if(languageName == "Italian")
            id = 3;
        else if(languageName == "Spanish")
            id = 4;
        else if(languageName == "Portuguese")
            id = 5;
        else
            id = 0;
        return id;
    }

    private void Load()
    {
		if(PlayerPrefs.GetInt("tutorial",0)==0)
        {
            PlayerPrefs.SetInt("coinsTotal",2000);
			Application.LoadLevel("1");	//Tutorial scene
        }
		else
			Application.LoadLevel("Menu");
    }
	
	//Loading News
	
	private void GetTextFromURL(String urlString) {
		if(Application.internetReachability == NetworkReachability.NotReachable)
            return;
		
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
        try
       	{
			doc.Load(urlString);
        }
        catch(System.Exception exp)
        {
            Debug.Log(exp.Message);
        }
        
		if(doc != null && doc.SelectSingleNode("News") != null)
        {
            XmlNode newsNode = doc.SelectSingleNode("News");

            if(newsNode["Header"] != null)
                LanguagePack.newsHeader = newsNode["Header"].InnerText;

            if(newsNode["Text"] != null)
                LanguagePack.news = newsNode["Text"].InnerText;
		}
	}

}
