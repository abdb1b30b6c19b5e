/*
 * Creates a single-use store coupon when the player spends PSN_Coins on a selected offer.
 * OnClickCoupon stores the chosen offer and clears the previous button's highlight. OnRedeemCoupon
 * checks the stored coin balance and starts SendRandomCode, which posts a random 8-character code
 * as JSON. SendCodeGeneration reads the reply: an error list naming a code conflict restarts with
 * a new code, and a JSON object counts as success. On success it opens the code window and deducts
 * coins; other replies are retried before the error window shows.
 */
using System.Collections;
using BestHTTP;
using BestHTTP.Authentication;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Facebook.MiniJSON;
using UnityEngine;

public class RedeemButton : MonoBehaviour 
{
	[SerializeField] private GameObject m_ErrorWindow;
	[SerializeField] private string url = "https://store.example/api/v2/coupons.json";
	
	/* Code Initial Values**/
	public float m_discount;
	public int m_cost;
	public bool m_isPercentage;
	private string m_MysteryItemLink;
	private string m_MysteryItemSKU;
	private string m_MysteryItemName;
	private int m_numberOfTries;
	
	
	public GameObject m_previousButton;
	private string m_code;
	/// <summary>
	/// This is a 62-character alphabet, and each code draws 8 characters from it.
	/// </summary>
	private char[] m_codeValues = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();
	/// <summary>
	/// This is static, so every RedeemButton shares one generator.
	/// </summary>
	private static readonly RNGCryptoServiceProvider s_codeRandom = new RNGCryptoServiceProvider();
	
	// Use this for initialization
	void Start () 
	{
		RevertToInitValues();	
	}

	public void RevertToInitValues()
	{
		m_previousButton = null;
		m_cost = 0;
		m_discount = 0;
		m_isPercentage = false;
		m_MysteryItemLink = string.Empty;
		m_MysteryItemSKU = string.Empty;
		m_MysteryItemName = string.Empty;
	}

	public void OnClickCoupon(GameObject p_prevCouponObject, int p_cost, float p_discount, bool p_isPercentage, string p_mysteryLink, string p_mysterySKU, string p_mysteryName)
	{
		// The first click has no stored button, so there is no highlight to clear.
		if(m_previousButton!= null)
			RevertSelected();
		
		m_previousButton = p_prevCouponObject;
		m_cost = p_cost;
		m_discount = p_discount;
		m_isPercentage = p_isPercentage;
		
		m_MysteryItemLink = p_mysteryLink;
		m_MysteryItemSKU = p_mysterySKU;
		m_MysteryItemName = p_mysteryName;

	}

	
	void RevertSelected()
	{
		m_previousButton.transform.FindChild("Active").gameObject.SetActive(false);
	}
	
	public void OnRedeemCoupon()
	{
		// The balance is read from PlayerPrefs, and a balance equal to the cost is enough.
		if(PlayerPrefs.GetInt("PSN_Coins") >= m_cost)
		{
			// The counter resets on each press, and only failed replies increment it, not code
			// conflicts.
			m_numberOfTries = 0;
			StartCoroutine("SendRandomCode");
		}
		else
		{
			Debug.LogWarning("You don't have enough Money");
		}
	}
	
	
	string GenerateRandomCode()
	{
		string returnString = string.Empty;
		
		for(int x=0; x<8; x++)
		{
			returnString += m_codeValues[NextSecureIndex(m_codeValues.Length)];
		}
	
		return returnString;
	}
	
	int NextSecureIndex(int max)
	{
		byte[] bytes = new byte[4];
		s_codeRandom.GetBytes(bytes);
		// Each index is a random 32-bit value modulo max; for example, 125 % 62 = 1 picks 'B'.
		return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
	}
	
	
	IEnumerator SendRandomCode()
	{
		string UserName = "store-api-user";
		string Password = "YOUR_API_TOKEN";		
		
		string type = string.Empty;
		string entity = "categories";
		m_code = GenerateRandomCode();
		int[] productIds = new int[]{0};
		
		float discount = m_discount;
		
		if(m_isPercentage)
		{
			type = "percentage_discount";
			
			// A percentage of 100 or more targets the mystery product: entity becomes products and
			// the parsed SKU is the only id. Otherwise ids stays {0} under categories.
			if(discount >= 100f)
			{
				entity = "products";
				productIds[0] = int.Parse(m_MysteryItemSKU);
			}
		}
		else
		{
			type = "per_total_discount";
		}
		
		// The expiry is eight days after now, in RFC1123 format.
		string refexp = DateTime.UtcNow.AddDays(8).ToString("r");
		HTTPRequest request  = new HTTPRequest(new Uri(url), HTTPMethods.Post, SendCodeGeneration);
		request.DisableCache = true;
		request.SetHeader("Content-Type", "application/json");
		request.Credentials = new Credentials(UserName, Password);
		request.Timeout = TimeSpan.FromSeconds(60);
		
		
		Hashtable ht = new Hashtable();
		ht.Add ("code",m_code);
		ht.Add ("type",type);
		ht.Add ("name",m_code);
		ht.Add("amount",m_discount);
		ht.Add ("expires", refexp);
		ht.Add ("enabled", true);
		Hashtable appliesto = new Hashtable();
		appliesto.Add("entity",entity);
		appliesto.Add("ids",productIds);
		ht.Add ("applies_to",appliesto);
		ht.Add ("max_uses",1);
		ht.Add("shipping_methods",new ArrayList());
		
		request.RawData = System.Text.Encoding.UTF8.GetBytes(Json.Serialize(ht));		
		request.Send();

		// The reply is handled in the SendCodeGeneration callback, not after this yield.
		yield return StartCoroutine(request);
	}
	
	private void SendCodeGeneration(HTTPRequest request, HTTPResponse response)
	{
		try
		{
			Debug.LogWarning(response.DataAsText);
			
			// Error replies are parsed as a JSON array; a JSON object fails this cast and reaches
			// the catch block, which treats it as success.
			List<object> errorparse = (List<object>)Json.Deserialize(response.DataAsText);
			bool isConflict = false;
			
			foreach(object obj in errorparse)
			{
				Dictionary<string, object> errorData = (Dictionary<string, object>)obj;
				Dictionary<string, object> errorDetails = (Dictionary<string, object>)errorData["details"];
				
				foreach(KeyValuePair<string, object> errorVal in errorDetails)
				{
					if(errorVal.Key == "conflict_reason")
					{
						string conflictVal = "A coupon with the code '" + m_code + "' already exists.";
						// A conflict counts only when the message names the exact code just sent.
						if(errorVal.Value.ToString() == conflictVal)
						{
							isConflict = true;
							StartCoroutine("SendRandomCode");
						}
					}
				}
			}
			// A list without that conflict is thrown into the catch block. There the dictionary
			// cast fails, which leads to the retry branch.
			if(!isConflict)
				throw new InvalidOperationException(response.DataAsText);
			Debug.LogWarning("Multiple Code Match Detected");
		}
		catch(Exception e)
		{
			try
			{
				Dictionary<string, object> deserializeData = (Dictionary<string, object>)Json.Deserialize(response.DataAsText);
				if(deserializeData == null)
					throw new FormatException(response.DataAsText);
				OpenCodeWindow();
				
				// Coins are charged only here, after an object reply: the transaction goes to
				// API_PSN and the PlayerPrefs balance drops by m_cost.
				API_PSN.Instance.Transaction(m_cost, false);
				PlayerPrefs.SetInt("PSN_Coins", (PlayerPrefs.GetInt("PSN_Coins") - m_cost));
				
				Debug.LogWarning("No Errors");
			}
			catch(Exception r)
			{
				// Tries 0, 1 and 2 each retry, so the fourth failed reply in a row shows
				// m_ErrorWindow.
				if(m_numberOfTries < 3)
				{
					Debug.LogError("ERROR ~ TRYING AGAIN");
					m_numberOfTries++;
					StartCoroutine("SendRandomCode");
				}
				else
				{
					Debug.LogError("ERROR ~~~ please try again");
					m_ErrorWindow.SetActive(true);
				}
			}
		}
	}
	
	void OpenCodeWindow()
	{
		GameObject redeemWindow = this.gameObject;
	
		GameObject CodeWindow = this.gameObject;
		// Climbs the parent chain until it reaches an object named RedeemWindow, so this button
		// must sit beneath one.
		while(redeemWindow.name != "RedeemWindow")
		{
			redeemWindow = redeemWindow.transform.parent.gameObject;
		}
		
		CodeWindow = redeemWindow.transform.FindChild("CodeWindow").gameObject;
			
		GameObject.Find("tk2dUIManagerPSN").GetComponent<UI>().couponClicked();
		// Passes the code just accepted along with the stored offer values, which OnClickCoupon
		// set.
		CodeWindow.GetComponent<CodeMenu>().ChangeCode(m_code, m_cost, m_discount, m_isPercentage, m_MysteryItemLink, m_MysteryItemName);
		
		GameObject.Find("tk2dUIManagerPSN").GetComponent<UI>().autoSendEmailToFB();
		
	}
}
