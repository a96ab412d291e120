/*
 * Holds the server endpoints and sends hashed web requests, with EnterCoupon as the request flow
 * shown here. Awake publishes the instance through a static field that other scripts use. A coupon
 * code is first checked to be plain alphanumeric, then hashed with MD5 together with a secret key
 * and sent as a GET query. The server's reply is then passed to the coupon manager as a success or
 * failure message, while a loading panel stays visible for the duration.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;
using System;

public class WebDataMgr : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is usable only after this component has awoken.
	/// </summary>
	public  static WebDataMgr _webDataMgr;
	public GameObject _panelLoading;

	private string secretKey = "SECRET_KEY_PLACEHOLDER";

	
	private string uploadMapDataURL = "http://game-server.example/miro/fileupload.php";
	
	private string voteLikeURL = "http://game-server.example/miro/votelike.php";
	private string LikeRankURLWeb = "https://storage.example/MiroRankData.txt?dl=1";

	private string updateMapNameURL = "http://game-server.example/miro/updatemapname.php";
	private string downloadDataURL = "http://game-server.example/miro/data/";

	private string playCountUploadURL = "http://game-server.example/miro/playcountupload.php";
	private string rateUploadURL = "http://game-server.example/miro/rateupload.php";
	private string userStateDownURL = "http://game-server.example/miro/userstatedown.php";
	private string mazeCommentURL = "http://game-server.example/miro/commentdata/";
	private string uploadCommentURL = "http://game-server.example/miro/commentupload.php";
	private string randomMazedownURL = "http://game-server.example/miro/randommazedown.php";
	private string updateMyLevelURL = "http://game-server.example/miro/updatemylevel.php";

	private string enterCouponURL = "http://game-server.example/coupon/couponupload.php";

	
	private float timeOut = 5.0F;
	
	private string addMapDataURL = "http://game-server.example/miro/temp/addmapdata.php";
	private string getMapDataURL = "http://game-server.example/miro/temp/getmapdata.php";
	private string updateMapDataURL = "http://game-server.example/miro/temp/updatemapdata.php";
	private string deleteMapDataURL = "http://game-server.example/miro/temp/deletemapdata.php";
	private string LikeRankURL = "http://game-server.example/miro/temp/LikeRank.php";
	private string highscoreURL = "http://game-server.example/miro/temp/display.php";


	void Awake ()
	{
		_webDataMgr = this;
	}


	void Start ()
	{

	}

	/// <summary>
	/// If the code fails NameStringCheck, the coroutine ends at once without showing the loading
	/// panel or notifying anyone.
	/// </summary>
	IEnumerator EnterCoupon (string _couponcode)
	{

		if (NameStringCheck (_couponcode)) {
			_panelLoading.SetActive (true);
			
			
			string secretKey = "SECRET_KEY_PLACEHOLDER";
			string hash = Md5Sum (_couponcode + secretKey);

			// EscapeURL encodes the code for the query string. The hash is sent beside it so the
			// server can recompute and compare it.
			string post_url = enterCouponURL + "?code=" + WWW.EscapeURL (_couponcode) + "&hash=" + hash;
			
			// Post the URL to the site and create a download object to get the result.
			WWW hs_post = new WWW (post_url); // Handle the post on the server side.
			yield return hs_post; // Wait until the download is done.
			
			// On a network error, the error is only printed and the coupon manager receives no
			// message.
			if (hs_post.error != null) {
				print ("There was an error posting the update data: " + hs_post.error);

			}else{
				
				string _receive = hs_post.text;
				Debug.Log (_receive);
				// A reply starting with "C" counts as success, and the text after it is passed on,
				// so "C100" delivers "100". Split uses every 'C', so the text stops at any later
				// 'C'.
				if (_receive.StartsWith ("C")) {
					EventCouponMgr._eventCouponMgr.SendMessage ("EnterCouponComplete",_receive.Split ('C')[1]);
				}else{
					EventCouponMgr._eventCouponMgr.SendMessage ("EnterCouponFail");
				}
				

			}
			
			_panelLoading.SetActive (false);
		}
	}

	/// <summary>
	/// Returns true only when no character is outside ASCII letters, digits and underscore, so
	/// "abc_12" passes, "a-b" fails, and an empty string passes.
	/// </summary>
	bool NameStringCheck (string _text)
	{
		bool _isValid = false;


		Regex rxNoSpecial = new Regex(@"[^a-zA-Z_0-9]"); //영문만 + 숫자
		
		bool hasSpecial = rxNoSpecial.IsMatch(_text);
		
		if (hasSpecial) {
			_isValid = false;
		}else{
			_isValid = true;
		}

		return _isValid;
	}


	string ByteToString(byte[] bytes)
	{
		string str = UTF8Encoding.UTF8.GetString(bytes); // UTF8인코딩으로 문자열로 변환
		return str;
	}

	byte[] StringToByte(string str)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(str); // UTF8인코딩으로 바이트 배열로 변환
		return bytes;
	}

	byte[] Base64StrToByteArray(string str)
	{
		byte[] bytes = Convert.FromBase64String(str);
		return bytes;
	}

	string ByteArrayToBase64Str(byte[] bytes)
	{ 
		string str = Convert.ToBase64String(bytes);
		return str;
	}




	/// <summary>
	/// Returns the lowercase hexadecimal MD5 digest of the UTF-8 bytes.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two hex digits, so byte 10 turns from "a" into "0a". With 16 bytes
			// this always yields 32 characters, and the final pad adds nothing.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
}
