/*
 * Keeps one persistent manager that opens the voucher window and switches a set of PSN buttons
 * together. Start publishes the instance and keeps the object across scene loads. Voucher shows
 * the voucher panels. When there is a connection and FB_PSN reports its checker set, it also asks
 * API_PSN to log in, then tells the UI component. Update maps the Space key to dispatching level
 * completion and the X key to clearing a stored flag.
 */
using UnityEngine;

public class PSNManager : MonoBehaviour {
	
	private static PSNManager _instance;
	
	public static PSNManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public GameObject PSNPrefab;
	public GameObject PSNFB;
	public GameObject fbLoginWindow;
	public GameObject vouchWindow;
	public GameObject vouchContent;
	
	public GameObject myUI;
	public GameObject myFBAPI;
	
	public GameObject NoInternetConnection;
	public GameObject psnb;
	public GameObject fbb;
	public GameObject hintb;
	public GameObject privacyb;
	
	// Use this for initialization
	void Start () {
		// Instance stays null until this Start runs, so callers reaching it earlier get null.
		_instance = this;
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Game.GameSignals.LEVEL_COMPLETED.Dispatch();
			Debug.LogWarning("Victory Signal Dispatched");
		}
		
		// Writes 0 to FBCHECKER, the same key that OnGUIq displays.
		if(Input.GetKeyDown(KeyCode.X))
			PlayerPrefs.SetInt("FBCHECKER",0);
	}
	
	void OnGUIq()
	{
		if(GUI.Button(new Rect(Screen.width/2, Screen.height/2, 100, 100),""+PlayerPrefs.GetInt("FBCHECKER") + " "+ FB.IsLoggedIn)){
			Game.GameSignals.LEVEL_COMPLETED.Dispatch();
		}
	}
	
	public void Voucher(){
		
		vouchWindow.SetActive(true);
		vouchContent.SetActive(true);
		// The privacy button is hidden whenever the voucher opens, whatever the connection state.
		privacyb.SetActive(false);
		
		if(Singleton<InternetChecker>.Instance.isConnectedToInternet)
		{
			NoInternetConnection.SetActive(false);
			
			if(FB_PSN.Instance.FBChecker)
			{
				API_PSN.Instance.OnPSNLogin();
			}
		}
		else
		{
			NoInternetConnection.SetActive(true);
		}
		
		// This runs in both branches, so the UI is told of the voucher even when offline.
		myUI.GetComponent<UI>().OnOpenVoucher();
	}
	
	/// <summary>
	/// Passing true shows all four buttons and passing false hides them.
	/// </summary>
	public void hideAllPSN(bool hider){
		Debug.LogError(hider);
		psnb.SetActive(hider);
		fbb.SetActive(hider);
		hintb.SetActive(hider);
		privacyb.SetActive(hider);
	}
}
