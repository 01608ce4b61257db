/*
 * Connects the game to its host web page and game server. Start allocates level and asset slots,
 * reads parameters from the player's source URL, and loads Language.xml, Logo.png and
 * settings.xml. settings.xml supplies the three server endpoints. A login reply from the page, or
 * a fixed one in the editor, sets playerID and starts coroutines that fetch world progress and
 * asset data, whose XML fills levels, achievements and DinoData and raises levelDataUpdated and
 * assetsUpdated. Update watches those flags with bLoginCallBack and blateLoginState to post held
 * race results once both fetches are back, and calls into the page go through
 * Application.ExternalCall.
 */
using System;
using System.Collections;
using System.Xml;
using System.Text;
using UnityEngine;

public class DinopenInterfacer : MonoBehaviour
{
	/// <summary>
	/// Sent as WorldID in every request body built by GetWorldData, GetAssetData and
	/// SendDataToServer.
	/// </summary>
	const int worldID = 4;

	/// <summary>
	/// Names of page-side JavaScript functions invoked through Application.ExternalCall; each must
	/// match a function defined on the host page.
	/// </summary>
	string external_LoginFunc			= "Login";
	string external_FBShare				= "SendFriend";
	string external_LeaderBoard			= "OpenLeaderboard";
	string external_TrackGameEvent		= "trackGameEvent";

	/// <summary>
	/// Server endpoints, set only by getLinks from settings.xml; they stay null until that parse
	/// gets past each node.
	/// </summary>
	string getAssetsCall, getWorldProgressCall, setWorldProgressCall;

	/// <summary>
	/// Overwritten by the MaxAdventuresLink node of settings.xml.
	/// </summary>
	public string external_MaxAdventuresLink = "http://studio.example";

	/// <summary>
	/// linksUpdated and levelDataUpdated are raised by getLinks. assetsUpdated is raised only when
	/// updateAssetsData parses fully. levelDataUpdated is cleared when a world request starts and
	/// raised again by updateWorldProgress.
	/// </summary>
	public bool linksUpdated = false;
	public bool assetsUpdated = false;
	public bool levelDataUpdated = false;

    /// <summary>
    /// Set by LoginCallBack when bLoginCallBack is already true; tells Update to post the held
    /// results once both refetches finish, then cleared.
    /// </summary>
    bool	blateLoginState			= false;

	/// <summary>
	/// Becomes true when getLanguageXML ends, whether the file loaded or not, so it marks
	/// completion rather than success.
	/// </summary>
	bool	languageXMLStatus		= false;

	string worldXmlData;
	string assetXmlData;
	string linkXmlData;
    string gameXmlData;

	/// <summary>
	/// -1 means no player; LoginCallBack starts the server fetches only for another value.
	/// </summary>
	int playerID					= -1;
    /// <summary>
    /// Defaults, replaced by CountryID and LanguageID from the embed URL or the login reply.
    /// </summary>
    string countryID				= "ind";
	string languageID				= "eng";

	/// <summary>
	/// serverDataUpdated is false while a result post is pending and true after a successful reply.
	/// serverDataResponse goes false after a failed fetch. popUpHandle's Continue buttons set
	/// either back to true.
	/// </summary>
	public bool 	serverDataUpdated		= true;
	public bool 	serverDataResponse		= true;
	public bool     bFaceBookEnabled        = true;

	/// <summary>
	/// Last error text reported by each request.
	/// </summary>
	string getWorldDataErr			= string.Empty;
	string setWorldDaraErr			= string.Empty;
	string getAssetDataErr			= string.Empty;
	string LoginErr					= string.Empty;

	/// <summary>
	/// The get flags start true and are cleared only when the matching request succeeds.
	/// </summary>
	public bool bGetWorldDataErr	= true;
	public bool bSetWorldDataErr	= false;
	public bool bGetAssetDataErr	= true;
	public bool bLoginErr			= false;

	public bool LocalXMLState
	{
		get 
		{
			return languageXMLStatus;
		}
	}

    /// <summary>
    /// The setter mirrors the value into PlayerProfile.profile.isRegistered, so that profile must
    /// exist whenever this is assigned.
    /// </summary>
    public bool isLoggedIn
    {
		get
		{
			return userloggedin;
		}
		
		set
		{
			userloggedin = value; 
			PlayerProfile.profile.isRegistered = value;
		}

    }       
    
    public bool WaitingForCallBack
    {
		get
		{
			return bWaitingForCallBack;
		}

		set
		{
			bWaitingForCallBack = value;
		}
    }

	/// <summary>
	/// Recomputed on every successful SendDataToServer reply.
	/// </summary>
	public bool bXMLResultTextErr	= false;

	/// <summary>
	/// Time.time at which the last asset request started.
	/// </summary>
	public float fGetAssetDataErr	= 0.0f;

	/// <summary>
	/// Fixed slots filled by position: levels takes Level nodes in document order, DinoData takes
	/// Asset nodes.
	/// </summary>
	LevelData[] levels;
    AchievementsData m_Achievements;
    public AssetsData[] DinoData;
	SetWorldResponse m_setWorldResponse;
	public Texture localizedLogo;

	bool userloggedin = false;
	bool bWaitingForCallBack = false;

	public TRACK lastTrack;

	/// <summary>
	/// Update keeps calling resetData each frame until this is set.
	/// </summary>
	bool dataInitialized = false;

    /// <summary>
    /// Keeps this object, with its login and progress state, alive across scene loads.
    /// </summary>
    void Awake()
    {
		DontDestroyOnLoad (transform.gameObject);
    }

	/// <summary>
	/// The slots must exist before any reply is parsed, because the parsers write into them by
	/// index. A reply with more than three levels or four assets indexes past the end, and the
	/// parser's catch stops there.
	/// </summary>
	void Start()
	{
		levels = new LevelData[3];
		levels[0] = new LevelData();
		levels[1] = new LevelData();
		levels[2] = new LevelData();
		m_Achievements = new AchievementsData();
		DinoData = new AssetsData[4];
		DinoData[0] = new AssetsData();
		DinoData[1] = new AssetsData();
		DinoData[2] = new AssetsData();
		DinoData[3] = new AssetsData();
		m_setWorldResponse = new SetWorldResponse();
		Initialize();
	}

	/// <summary>
	/// Reads the embed parameters synchronously, then starts both file loads, which run side by
	/// side. It always returns true.
	/// </summary>
	public bool Initialize()
	{
		CheckEmbeddedData();
		// fetch XML data
		StartCoroutine(getLanguageXML());
        StartCoroutine ( getLinks() );
		return true;
	}

	IEnumerator getLanguageXML()     //Coroutine for Loading the XML file
	{
		languageXMLStatus = false;

		WWW www = null;

		if ( Application.isEditor)
		{
			www = new WWW( "file://" + Application.dataPath + "/Language.xml");
		}
		else
		{
			www = new WWW( Application.dataPath + "/Language.xml");
		}

		yield return www ;

		//Load Language	texture
		WWW localTexture = null;
		
		if ( Application.isEditor)
		{
			localTexture = new WWW( "file://" + Application.dataPath + "/Logo.png");
		}
		else
		{
			localTexture = new WWW( Application.dataPath + "/Logo.png");
		}
		yield return localTexture ;
		
		if ( localTexture.error == null)
		{
			localizedLogo = localTexture.texture;
		}
		
		if ( www.error == null)
		{
			gameXmlData = www.text;
			TextList.Initialize(gameXmlData);
			languageXMLStatus = true;
		}
		else
		{
			languageXMLStatus = true;
			TextList.Initialize(); // default initialization
		}
	}

    /// <summary>
    /// Runs once: when linksUpdated is already true it only logs.
    /// </summary>
    IEnumerator getLinks()      //Coroutine for Loading the XML file
    {
		if ( !linksUpdated)
		{
			WWW www = null;
			
			if ( Application.isEditor)
			{
				www = new WWW( "file://" + Application.dataPath + "/settings.xml");
			}
			else
			{
				www = new WWW( Application.dataPath + "/settings.xml");
			}
			
			yield return www ;
			while ( !www.isDone)
			{
				Debug.Log( "not done");
				
			}
			if ( www.error == null)
			{
				try
				{
				linkXmlData = www.text;

				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver stops the parser from fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(linkXmlData);
			
				
				// Every node below is required. A missing one throws a NullReferenceException, the
				// catch swallows it, and linksUpdated stays false with only the earlier endpoints
				// set.
				XmlNode root		 = xmlDoc.SelectSingleNode("/rest");

				external_MaxAdventuresLink = root.SelectSingleNode("MaxAdventuresLink").InnerText;		
				getWorldProgressCall = root.SelectSingleNode("GetWorldProgressCall").InnerText;
				getAssetsCall = root.SelectSingleNode("GetAssetsCall").InnerText;
				setWorldProgressCall = root.SelectSingleNode("SetWorldProgressCall").InnerText;
				
				linksUpdated = true;
				levelDataUpdated = true;
				}
				catch
				{

				}
			}
			else
			{
				// errText is replaced by the localized message before popUpHandle shows it.
				errText = "Problem with Settings.xml" + www.error;
			}
		}

        Debug.Log("Exit get links");
    }

	public bool bLoginCallBack = false;
	string errText			= "Error";

    /// <summary>
    /// resetData runs until it completes. After that, once the player is logged in, a late login
    /// has been seen and both fetches have returned, it does one of two things. When
    /// blateLoginState is set it posts the held results once. When that post has finished
    /// (serverDataUpdated) it clears bLoginCallBack, which ends the cycle.
    /// </summary>
    public void Update()
    {
		if ( !dataInitialized)
		{
			resetData();
		}

        if ( isLoggedIn && bLoginCallBack && assetsUpdated && levelDataUpdated)
		{
			if ( blateLoginState)
			{
				serverDataUpdated = false;
				if( PlayerProfile.profile.playerStatus.playNextLeve)
				{
					
				}
				StartCoroutine(SendDataToServer());
				blateLoginState = false;
			}
			else
			{
				if ( serverDataUpdated)
				{
					bLoginCallBack = false;
					if ( blateLoginState)
					{
						blateLoginState = false;
					}
				}
			}
		} 
    }

	/// <summary>
	/// It returns without setting dataInitialized while the AchievementManager or PlayerProfile
	/// singleton is missing, so it is retried the next frame. When no current track or game exists,
	/// it marks itself done without resetting tracks. Otherwise it points currTrack at the first
	/// track and resets every track.
	/// </summary>
	void resetData()
	{
		if ( AchievementManager.am == null)
		{
			return;
		}
		else
		{
			AchievementManager.am.Reset();
		}

		if ( PlayerProfile.profile == null)
		{
			return;
		}
		else
		{
			PlayerProfile.profile.playerStatus.Reset();
			PlayerProfile.profile.lastPlayerStatus.Reset();
			PlayerProfile.profile.ForceReset();
		}
		

		if ( PlayerProfile.profile.currTrack == null || PlayerProfile.profile.currGame == null)
		{
			dataInitialized = true;
			return;
		} 
		else
		{
			PlayerProfile.profile.currTrack = PlayerProfile.profile.currGame.tracks[0];
		}

		if  ( PlayerProfile.profile.currGame == null || PlayerProfile.profile.currGame.tracks == null)
		{
			return;
		}
		else
		{
			for ( int i = 0; i < PlayerProfile.profile.currGame.tracks.Count; i++)
			{
				PlayerProfile.profile.currGame.tracks[i].Reset();
			}
		}

		dataInitialized = true;
	}

	/// <summary>
	/// Splits Application.srcValue at '?', then '&amp;', then '='. For example
	/// "game.unity3d?PlayerID=42&amp;LanguageID=fra" gives playerID 42, isLoggedIn true and
	/// languageID "fra". A pair without '=' or a non-numeric PlayerID throws, and the catch keeps
	/// the values already read.
	/// </summary>
	public void CheckEmbeddedData()
	{
		string embedDetails = string.Empty;

		string embedData	= Application.srcValue;

		string[] embedVal	= embedData.Split('?');

		try
		{

			if ( embedVal.Length > 1)
			{
				string[] comparisionKeys = embedVal[1].Split('&');
			
				for ( int i = 0; i < comparisionKeys.Length; i++)
				{
				
					string[] keyValuePair = comparisionKeys[i].Split('=');
				
					if ( keyValuePair[0] == "PlayerID")
					{
						this.playerID = int.Parse(keyValuePair[1]);
						isLoggedIn = true;
					}
					if ( keyValuePair[0] == "CountryID")
					{
						countryID = keyValuePair[1];
					}
					if ( keyValuePair[0] == "LanguageID")
					{
						languageID = keyValuePair[1];
					}

					embedDetails +=  "  " + keyValuePair[0] + ": " + keyValuePair[1];
				}
			}
		}
		catch
		{

		}
	}

	/// <summary>
	/// Posts the current race results using the endpoint read from settings.xml.
	/// </summary>
	public void SetWorldProgress()
	{
		StartCoroutine(SendDataToServer());
	}

	/// <summary>
	/// Posts the body as UTF-8 text/xml; for player 42 it is
	/// "&lt;xml&gt;&lt;PlayerID&gt;42&lt;/PlayerID&gt;&lt;WorldID&gt;4&lt;/WorldID&gt;&lt;/xml&gt;".
	/// On success updateWorldProgress parses the reply and raises levelDataUpdated again. On error
	/// the message is kept and serverDataResponse drops to false.
	/// </summary>
	IEnumerator GetWorldData()
	{
		levelDataUpdated = false;
		WWWForm form = new WWWForm();

		String data = "<xml><PlayerID>" + playerID + "</PlayerID>" + "<WorldID>" + worldID + "</WorldID>" + "</xml>";

		form.AddField("data",  data);

		byte[] rawData = form.data;

		UTF8Encoding encoding = new UTF8Encoding();

		Hashtable postHeader = new Hashtable();
		postHeader.Add("Content-Type", "text/xml");
		postHeader.Add ("Content-Length", data.Length);
		WWW velriNorWebsite = new WWW(getWorldProgressCall, encoding.GetBytes(data), postHeader);

		yield return velriNorWebsite;
		
		if ( velriNorWebsite.error == null)
		{
			bGetWorldDataErr = false;
			worldXmlData = velriNorWebsite.text;
			updateWorldProgress();
		}
		else
		{
			getWorldDataErr = velriNorWebsite.error;
			serverDataResponse = false;
			bGetWorldDataErr = true;

            
		}
	}

	float showWindowTimer;

	bool showWindow = false;

	bool isMenuDisabled = false;

	/// <summary>
	/// Same request shape as GetWorldData, with newlines between elements, sent to getAssetsCall.
	/// assetsUpdated stays false until updateAssetsData parses the reply without error.
	/// </summary>
	IEnumerator GetAssetData()
	{
		assetsUpdated = false;
		showWindowTimer = 5.0f;

		fGetAssetDataErr = Time.time;

		WWWForm form = new WWWForm();
		string data = "<xml>" + "\n" +
					  "<PlayerID>" + playerID + "</PlayerID>" + "\n" +
					  "<WorldID>" + worldID + "</WorldID>" + "\n" +
					  "</xml>";
		
		form.AddField("data",  data);

		byte[] rawData = form.data;

		UTF8Encoding encoding = new UTF8Encoding();

		Hashtable postHeader = new Hashtable();
		postHeader.Add("Content-Type", "text/xml");
		postHeader.Add ("Content-Length", data.Length);
		WWW velriNorWebsite = new WWW(getAssetsCall, encoding.GetBytes(data), postHeader);

		yield return velriNorWebsite;

		float timer = 0.0f;

		while ( !velriNorWebsite.isDone)
		{
			timer += Time.deltaTime;

			if ( timer > 20.0f)
			{
				break;
			}

		}

		if ( velriNorWebsite.error == null)
		{
			bGetAssetDataErr = false;
			assetXmlData = velriNorWebsite.text;
			updateAssetsData();
		}
		else
		{
			getAssetDataErr = velriNorWebsite.error;
			bGetAssetDataErr = true;
			serverDataResponse = false;
		}
	}

	/// <summary>
	/// When bLoginCallBack is set it reports lastPlayerStatus and prevTrack, the results held from
	/// before a late login. It then resets them and clears prevTrack so they are not sent again.
	/// Otherwise it reports playerStatus on currTrack. AssetID is the dinoTyp value plus one, so
	/// dinoTyp 0 is sent as 1, and updateAssetsData subtracts one on the way back.
	/// </summary>
	IEnumerator SendDataToServer()
	{
		serverDataUpdated = false;
		WWWForm form = new WWWForm();
		String data = "<xml><WorldID>" + worldID + "</WorldID>";
		data += "<PlayerID>" + playerID + "</PlayerID>";
		data += "<AssetID>";
		if ( bLoginCallBack)
		{
			data += ((int)PlayerProfile.profile.lastPlayerStatus.dinoTyp + 1) + "</AssetID>";
			data += "<Level id='" + ((int)PlayerProfile.profile.prevTrack.track) + "'>";
			data += "<BestTime>" + ((int)PlayerProfile.profile.lastPlayerStatus.gameDuration) + "</BestTime>";
			data += "<Score>" + PlayerProfile.profile.lastPlayerStatus.total_points + "</Score>";
			data += "<BestStarsCollected>" + PlayerProfile.profile.lastPlayerStatus.crystalPicked + "</BestStarsCollected>";
			data += "<RacePosition>" + PlayerProfile.profile.lastPlayerStatus.finishedAt + "</RacePosition>";

			PlayerProfile.profile.lastPlayerStatus.Reset();
			PlayerProfile.profile.prevTrack = null;
		}
		else
		{
			data += ((int)PlayerProfile.profile.playerStatus.dinoTyp + 1) + "</AssetID>";
			data += "<Level id='" + ((int )PlayerProfile.profile.currTrack.track) + "'>";
			data += "<BestTime>" + ((int)PlayerProfile.profile.playerStatus.gameDuration) + "</BestTime>";
			data += "<Score>" + PlayerProfile.profile.playerStatus.total_points + "</Score>";
			data += "<BestStarsCollected>" + PlayerProfile.profile.playerStatus.crystalPicked + "</BestStarsCollected>";
			data += "<RacePosition>" + PlayerProfile.profile.playerStatus.finishedAt + "</RacePosition>";
		}

		data += "<Collectables></Collectables>";
		data += "</Level>";
		data += "<FriendAssist>"; 
		
		// Three counts joined by commas in the order Nico, Twich, Spike, the same order
		// updateWorldProgress reads them back.
		data += PlayerProfile.profile.nicoUsed + ",";
		data += PlayerProfile.profile.twichUsed + ",";
		data += PlayerProfile.profile.spikeUsed;
		data += "</FriendAssist>";		
		data += "</xml>";

		form.AddField("data",  data);

		byte[] rawData = form.data;

		UTF8Encoding encoding = new UTF8Encoding();

		Hashtable postHeader = new Hashtable();
		postHeader.Add("Content-Type", "text/xml");
		postHeader.Add ("Content-Length", data.Length);

		WWW result = new WWW(setWorldProgressCall, encoding.GetBytes(data), postHeader);

		yield return result;
		
		if ( result.error == null)
		{
			bSetWorldDataErr = false;
			// Stays false unless the reply holds ProgressStatus;
			// "<xml><ProgressStatus>true</ProgressStatus></xml>" sets it true. A malformed reply
			// throws in LoadXml and ends the coroutine before either completion flag is set.
			serverDataResponse = false;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(result.text);
			
			
			XmlNode root		 = xmlDoc.SelectSingleNode("/xml");


			if (result.text == null) {
					bXMLResultTextErr = true;
			} else {
					bXMLResultTextErr = false;
			}
		
			//Reading Progress Status
			if ( root != null)
			{
				if ( ( root.SelectSingleNode("ProgressStatus") != null) && ((root.SelectSingleNode("ProgressStatus").InnerText != string.Empty)))
				{
					m_setWorldResponse.progressStatus = bool.Parse(root.SelectSingleNode("ProgressStatus").InnerText);
					serverDataResponse= m_setWorldResponse.progressStatus;
				}
			
				if ( ( root.SelectSingleNode("TreasurePoints") != null) && ((root.SelectSingleNode("TreasurePoints").InnerText != string.Empty)))
				{
					m_setWorldResponse.TreasurePoints = int.Parse(root.SelectSingleNode("TreasurePoints").InnerText);
				}
			
				if ( ( root.SelectSingleNode("LeaderBoardIndex") != null) && ((root.SelectSingleNode("LeaderBoardIndex").InnerText != string.Empty)))
				{
					m_setWorldResponse.LeaderBoardIndex = int.Parse(root.SelectSingleNode("LeaderBoardIndex").InnerText);
				}
			}
			
			// serverDataUpdated is raised only on a successful reply, which lets Update finish the
			// late-login cycle.
			serverDataUpdated = true;
		}
		else
		{
			setWorldDaraErr = result.error;
			bSetWorldDataErr = true;
		}

		// Set after a network error as well as after success.
		PlayerProfile.profile.dataUpdatedToServer = true;
	}
	

	/// <summary>
	/// Fills DinoData in document order. The id attribute is made zero-based, so id="3" becomes 2.
	/// Abilities fill the preallocated abilities array by position. The last Accessory node wins.
	/// UnlockStatus is required: a missing one throws, the catch stops the parse, and assetsUpdated
	/// stays false. LoadXml sits outside the try, so malformed text throws to GetAssetData. It
	/// always returns true.
	/// </summary>
	bool updateAssetsData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(assetXmlData);
		
		
		XmlNode root		 = xmlDoc.SelectSingleNode("/xml");
		XmlNodeList _assetNodes = root.SelectNodes("Assets/Asset");
		try
		{
		int index = 0;
		foreach ( XmlNode node in _assetNodes)
		{
			if ( ( _assetNodes[index].Attributes.GetNamedItem("id") != null) && (_assetNodes[index].Attributes.GetNamedItem("id").Value != string.Empty))
			{
				DinoData[index].id = int.Parse(_assetNodes[index].Attributes.GetNamedItem("id").Value);
				DinoData[index].id--;
			}

			if ( (node.SelectSingleNode("AssetName") != null) && (node.SelectSingleNode("AssetName").InnerText != string.Empty))
			{      
				DinoData[index].name = node.SelectSingleNode("AssetName").InnerText; 
			}

			if ( (node.SelectSingleNode("Price") != null) && (node.SelectSingleNode("Price").InnerText != string.Empty))
			{      
				DinoData[index].price = node.SelectSingleNode("Price").InnerText; 
			}

			XmlNodeList abilities		 = node.SelectNodes("Abilities/Ability");

			int abilityIndex = 0;
			foreach ( XmlNode abinode in abilities)
			{
				if ( (abinode.Attributes.GetNamedItem("type") != null) && (abinode.Attributes.GetNamedItem("type").Value != string.Empty))
				{      
					DinoData[index].abilities[abilityIndex].type = abinode.Attributes.GetNamedItem("type").Value; 
				}                            

				if ( (abinode.InnerText != string.Empty))
				{      
					DinoData[index].abilities[abilityIndex].value = int.Parse(abinode.InnerText);
				}

				abilityIndex++;
			}

			abilities = node.SelectNodes("Accessory");
			foreach ( XmlNode abinode in abilities)
			{
				if ( (abinode.Attributes.GetNamedItem("id") != null) && (abinode.Attributes.GetNamedItem("id").Value != string.Empty))
				{      
					DinoData[index].accesoryID = int.Parse(abinode.Attributes.GetNamedItem("id").Value); 
				}

				if ( (abinode.SelectSingleNode("Ability") != null))
				{      
					// The Ability child must carry a type attribute, or this line throws.
					DinoData[index].accesoryAbility.type = abinode.SelectSingleNode("Ability").Attributes.GetNamedItem("type").Value; 
				}

				// InnerText of the Accessory concatenates all its descendants' text, including the
				// nested Ability's text.
				if ( (abinode.InnerText != string.Empty))
				{      
					DinoData[index].accesoryAbility.value = int.Parse(abinode.InnerText);
				}
			}

			if ( node.SelectSingleNode("UnlockStatus").InnerText != string.Empty) {
						DinoData[index].isUnlocked = bool.Parse(node.SelectSingleNode("UnlockStatus").InnerText);
					} else {
						DinoData[index].isUnlocked = false;
					}

						
			index++;
		}

		assetsUpdated = true;

		}
		catch
		{

		}
		
		return true;
	}

	/// <summary>
	/// Level nodes fill levels[0..2] in order. FriendAssist "2,0,5" gives Nico 2, Twich 0 and Spike
	/// 5, and fewer values leave the later counts unchanged. Each RacePosition/Rank node overwrites
	/// the same three win totals, so the last one wins. levelDataUpdated is raised only if the
	/// whole parse succeeds.
	/// </summary>
	bool updateWorldProgress()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(worldXmlData);
		
		
		XmlNode root		 = xmlDoc.SelectSingleNode("/xml");

		XmlNodeList _levelNodes = root.SelectNodes("Level");

		int cnt = 0;
		try
		{
			// Updating the level data
		foreach ( XmlNode node in _levelNodes)
		{
			if ( ( _levelNodes[cnt].Attributes.GetNamedItem("id") != null) && (_levelNodes[cnt].Attributes.GetNamedItem("id").Value != string.Empty))
			{
				levels[cnt].LevelID = int.Parse(_levelNodes[cnt].Attributes.GetNamedItem("id").Value);
			}

			if ( (node.SelectSingleNode("BestTime") != null) && (node.SelectSingleNode("BestTime").InnerText != string.Empty))
			{      
				levels[cnt].BestTime = int.Parse(node.SelectSingleNode("BestTime").InnerText);
			}

			if ( (node.SelectSingleNode("Score") != null) && (node.SelectSingleNode("Score").InnerText != string.Empty))
			{
				levels[cnt].Score = int.Parse(node.SelectSingleNode("Score").InnerText);
			}
			if ( (node.SelectSingleNode("BestStarsCollected") != null) && (node.SelectSingleNode("BestStarsCollected").InnerText != string.Empty))
			{
				levels[cnt].MaxStars = int.Parse(node.SelectSingleNode("BestStarsCollected").InnerText);
			}
			
			cnt++;
		}

		// Updating the Achievements
			XmlNodeList _achievements   = root.SelectNodes("Achievements");
			foreach ( XmlNode node in _achievements)
			{
				if ( (node.SelectSingleNode("FriendAssist") != null) && (node.SelectSingleNode("FriendAssist").InnerText != string.Empty))
				{
					string[] vals = node.SelectSingleNode("FriendAssist").InnerText.Split(',');
					
					int valIndex = 0;
					
					if ( valIndex < vals.Length)
					{
						m_Achievements.FriendAssist_Nico = System.Convert.ToInt32(vals[valIndex ++]);
					}
					if ( valIndex < vals.Length)
					{
						m_Achievements.FriendAssist_Twich = System.Convert.ToInt32(vals[valIndex ++]);
					}
					if ( valIndex < vals.Length)
					{
						m_Achievements.FriendAssist_Spike = System.Convert.ToInt32(vals[valIndex++]);
					}					
				}
				
				if ( (node.SelectSingleNode("TotalGems") != null) && (node.SelectSingleNode("TotalGems").InnerText != string.Empty))
				{
					m_Achievements.TotalGems = int.Parse(node.SelectSingleNode("TotalGems").InnerText);
				}
				
				if ( (node.SelectSingleNode("NewRecord") != null) && (node.SelectSingleNode("NewRecord").InnerText != string.Empty))
				{
					m_Achievements.NewRecord = int.Parse(node.SelectSingleNode("NewRecord").InnerText);
				}

				if ( (node.SelectSingleNode("TotalRaceCount") != null) && (node.SelectSingleNode("TotalRaceCount").InnerText != string.Empty))
				{
					m_Achievements.TotalRaceCount = int.Parse(node.SelectSingleNode("TotalRaceCount").InnerText);
				}
			}

			XmlNodeList _rp   = root.SelectNodes("Achievements/RacePosition/Rank");
			
			foreach ( XmlNode node in _rp)
			{			
				if ( (node.SelectSingleNode("TotalCount") != null) && (node.SelectSingleNode("TotalCount").InnerText != string.Empty))
				{
					m_Achievements.TotalWinCount = int.Parse(node.SelectSingleNode("TotalCount").InnerText);
				}				
				if ( (node.SelectSingleNode("InaRow") != null) && (node.SelectSingleNode("InaRow").InnerText != string.Empty))
				{
					m_Achievements.TotalWinInaRow = int.Parse(node.SelectSingleNode("InaRow").InnerText);
				}				
				if ( (node.SelectSingleNode("MaxInaRow") != null) && (node.SelectSingleNode("MaxInaRow").InnerText != string.Empty))
				{
					m_Achievements.TotalWinInaRowMax = int.Parse(node.SelectSingleNode("MaxInaRow").InnerText);
				}				
			}

			levelDataUpdated = true;
		}
		catch
		{

		}
		
		return true;
	}
	
	public bool updateDataToGame()
	{	
		return true;
	}

	/// <summary>
	/// In the editor it feeds a fixed reply for player 1709 straight to LoginCallBack, and still
	/// calls the page's login function afterward. LoginCallBack clears bWaitingForCallBack. Full
	/// screen is dropped before control goes to the page.
	/// </summary>
	public void Login()
	{
		bWaitingForCallBack = true;
		if ( Application.isEditor)
		{
			LoginCallBack("<xml><PlayerID>1709</PlayerID><CountryID>ind</CountryID><LanguageID>eng</LanguageID></xml>");
		}

		if ( ApplicationManager.appMng != null)
		{
			ApplicationManager.appMng.SetFullScreen( false);
		}

		Application.ExternalCall(external_LoginFunc,string.Empty);

	}

	public void javascriptCall()
	{
	}

	/// <summary>
	/// The level and score arguments are replaced by the current track and score. Because
	/// ExternalCall takes params object[], parms reaches the page as two arguments, level then
	/// score.
	/// </summary>
	public void SendFB(int level, int score)
	{		
		level = (int)PlayerProfile.profile.currTrack.track;
		score = PlayerProfile.profile.playerStatus.total_points;

		object[] parms = new object[2];
		
		parms[0] = new object();
		parms[0] = level;

		parms[1] = new object();
		parms[1] = score;

		if ( ApplicationManager.appMng != null)
		{
			ApplicationManager.appMng.SetFullScreen( false);
		}

		Application.ExternalCall(external_FBShare, parms);
	}

	/// <summary>
	/// Leaves full screen, then asks the page to open its leaderboard.
	/// </summary>
	public void OpenLeaderBoard()
	{
		if ( ApplicationManager.appMng != null)
		{
			ApplicationManager.appMng.SetFullScreen( false);
		}

		Application.ExternalCall(external_LeaderBoard, string.Empty);
	}

	/// <summary>
	/// Expects an &lt;xml&gt; root. A missing or empty PlayerID leaves login state unchanged but
	/// still clears the wait flag, and a non-numeric PlayerID throws. With a valid ID it starts
	/// both fetches. If bLoginCallBack was already set, it clears both readiness flags and sets
	/// blateLoginState, so Update posts the held results only after both fetches return.
	/// </summary>
	public void LoginCallBack(string param)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(param);


		XmlNode root		 = xmlDoc.SelectSingleNode("xml");
		
		
		if ( (root.SelectSingleNode("PlayerID") != null) && ( root.SelectSingleNode("PlayerID").InnerText != string.Empty))
		{
			playerID = int.Parse(root.SelectSingleNode("PlayerID").InnerText);
			isLoggedIn = true;

			if ( (root.SelectSingleNode("CountryID") != null))
			{
				countryID = root.SelectSingleNode("CountryID").InnerText;
			}
			if ( (root.SelectSingleNode("LanguageID") != null))
			{
				languageID = root.SelectSingleNode("LanguageID").InnerText;
			}

			if ( playerID!= -1)
			{
				StartCoroutine(GetWorldData());
				StartCoroutine(GetAssetData());

				if ( bLoginCallBack)
				{
					assetsUpdated = false;
					levelDataUpdated = false;
					blateLoginState = true;
				}

				PlayerProfile.profile.serverDataUpdated = false;
			}
		}

		bWaitingForCallBack = false;
	}

	/// <summary>
	/// Takes the number before the first '-' of each ability type and maps 1 to Speed, 3 to Agility
	/// and 5 to Acceleration; any other number, or an empty prefix (read as 0), is ignored. For
	/// example, type "5-x" with value 7 sets Acceleration to 7.
	/// </summary>
	void updateDinoAbility(AssetsData data)
	{
		for ( int i=0; i < data.abilities.Length; i++)
		{
			
			string[] typeParts = data.abilities[i].type.Split('-');
			int	 abilityNumber = 0;
			if ( typeParts[0]!= string.Empty)
			{
				abilityNumber = int.Parse(typeParts[0]);
			}
			
			
			switch (abilityNumber)
			{
			case 1:
				data.Speed = data.abilities[i].value;
				break;
			case 3:
				data.Agility = data.abilities[i].value;
				break;
			case 5:
				data.Acceleration = data.abilities[i].value;
				break;
			default:
				break;
				
			}
		}
	}

	/// <summary>
	/// Same mapping as updateDinoAbility but adds to the stat. updateDinoAbility assigns rather
	/// than adds, so calling it afterward would discard this bonus.
	/// </summary>
	void updateAccessory(AssetsData data)
	{
		string[] typeParts = data.accesoryAbility.type.Split('-');
		int	 abilityNumber = 0;
		if ( typeParts[0]!= string.Empty)
		{
			abilityNumber = int.Parse(typeParts[0]);
		}
		
		
		switch (abilityNumber)
		{
		case 1:
			data.Speed += data.accesoryAbility.value;
			break;
		case 3:
			data.Agility += data.accesoryAbility.value;
			break;
		case 5:
			data.Acceleration += data.accesoryAbility.value;
			break;
		default:
			break;
			
		}
	}

	/// <summary>
	/// Reports showWindow.
	/// </summary>
	public bool isPopUpEnabled()
	{
		return showWindow;
	}

	void OnGUI()
	{
	}

	void enablePopUp( bool enable)
	{

	}

	
	/// <summary>
	/// Window-content callback: shows the localized error and one Continue button for each pending
	/// state, and both buttons can appear together. Pressing a button sets its flag back to true.
	/// </summary>
	void popUpHandle(int windowID)
	{
		errText = string.Empty;
		TextList.GetString( AppStrings.ERROR_DINO_PARK, ref errText);

		GUILayout.Label(errText);

		if ( MainMenuGUI_02.mainMenu != null)
		{
			GUI.skin = MainMenuGUI_02.mainMenu.gSkin;
		}

		if ( !serverDataResponse)
		{
			
			if ( GUILayout.Button("Continue"))
			{
				serverDataResponse = true; 
			}
		}

		if ( !serverDataUpdated)
		{
			
			if ( GUILayout.Button("Continue"))
			{
				serverDataUpdated = true;
			}
		}

	}

	
	/// <summary>
	/// Logs the four strings, then forwards them to the page's event-tracking function.
	/// </summary>
	public void AnalyticEventCalled( string str1, string str2, string str3, string str4)
	{
		Debug.Log ( str1 + " " + str2 + " " + str3 + " " + str4 + " ");
		Application.ExternalCall(external_TrackGameEvent, str1, str2, str3, str4);
	}

	/// <summary>
	/// Window at x 300, y 300, 200 wide and 150 tall.
	/// </summary>
	private Rect windowRect = new Rect(300, 300, 200, 150);
	
}
