/*
 * Accumulates a play-point score and pays it out through API_PSN. When Facebook is logged in,
 * ScoreSet pays only once skor1 through skor4 are all true, and it shows the earned amount in
 * psnText. When logged out, it pays at once with the text hidden. Each payout multiplies PSN_SCore
 * by API_PSN's multiplier, truncates the result to int, and then clears the score and all four
 * flags.
 */
using UnityEngine;

public class PSNScore : MonoBehaviour {
	private static PSNScore _instance;
	
	public static PSNScore Instance{
		get{
			return _instance;
		}
	}
	
	public float PSN_SCore;
	
	public bool skor1;
	public bool skor2;
	public bool skor3;
	public bool skor4;
	
	public GameObject psnText;
	
	// Use this for initialization
	void Start () {
		// The object deactivates itself here, so it stays inactive until something enables it
		// again.
		this.gameObject.SetActive(false);
		PSN_SCore = 0;
		_instance = this;
		skor1 = false;
		skor2 = false;
		skor3 = false;
		skor4 = false;
		
		DontDestroyOnLoad (this);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ScoreSet(){

			if(FB.IsLoggedIn){
				if(skor1 && skor2 && skor3 && skor4){
					psnText.GetComponent<MeshRenderer>().enabled = true;
					// Example: a score of 50 with multiplier 2 shows 100 and sends a 100-point
					// transaction.
					psnText.GetComponent<tk2dTextMesh>().text = "You have earned " + (PSN_SCore * API_PSN.Instance.GetMultiplier()) + " Play Points";
					API_PSN.Instance.Transaction((int)(PSN_SCore * API_PSN.Instance.GetMultiplier()), true);
					Debug.LogError("Score Set");
					skor1 = false;
					skor2 = false;
					skor3 = false;
					skor4 = false;
					PSN_SCore = 0;
				}
			}
			else{
				psnText.GetComponent<MeshRenderer>().enabled = false;
				API_PSN.Instance.Transaction((int)(PSN_SCore * API_PSN.Instance.GetMultiplier()), true);
				skor1 = false;
				skor2 = false;
				skor3 = false;
				skor4 = false;
				PSN_SCore = 0;
				Debug.LogError("Score NOT Set");
			}
		
		Debug.LogError("TAPOS");
	}
}
