/*
 * Turns the downloaded post XML into slots. CallPost reads /rows/Post_0 through Post_999 and
 * creates a PostItem under _panelPost for each post whose Post_<id> key is not yet in PlayerPrefs.
 * It stacks the slots 190 units apart and counts them in _dataCount. It also compares
 * /rows/Version with Application.version and shows a warning on a mismatch. ConfirmPost, sent by
 * PostItem on claim, lowers the count and hides _postIcon at zero.
 */
using UnityEngine;
using System;
using System.Xml;

public class PostMgr : MonoBehaviour {
	public static PostMgr	_postMgr;

	public GameObject		_panelPost;

	public GameObject 		_postSlotObj;
	public GameObject 		_postIcon;
	public string 			_gameVersion;

	public string[] 		_innerTest;
	public int 				_dataCount;

	void Awake(){
		_postMgr = this;
	}

	void Start () {
		_innerTest = new string[10];
		_dataCount = 0;
	}

	void CallPost (string _postAll) {
		float _slotY = -28.0f;
		
		XmlDocument _doc = new XmlDocument() ;
		// A null resolver stops LoadXml from fetching external DTDs or entities.
		_doc.XmlResolver = null;
		_doc.LoadXml(_postAll) ;
		
		
		// Posts are found by element name, Post_0 through Post_999, so gaps in the numbering are
		// fine, but Post_1000 and above are never read.
		for(int i=0; i<1000; i++){	
			
			string _postPath = "/rows/Post_" + i.ToString();
			
			XmlNodeList _nodeListPlayer = _doc.SelectNodes(_postPath);
			
			
			foreach(XmlNode _getPostInfo in _nodeListPlayer){
				// All six attributes must be present, and Id, Kind and Reward must parse as
				// integers, or this throws.
				int _getPostID = int.Parse(_getPostInfo.Attributes["Id"].Value);
				
				if(!PlayerPrefs.HasKey("Post_" + _getPostID.ToString())){
					
					GameObject _postObject = Instantiate (_postSlotObj) as GameObject ;
					_postObject.transform.parent = _panelPost.transform;
					_postObject.transform.localPosition = new Vector3 (0, _slotY, 0);
					_postObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					_postObject.name = "PostItem_" + i.ToString();
					
					PostItem _postItem = _postObject.GetComponent<PostItem>();
					
					_postItem._postId = int.Parse(_getPostInfo.Attributes["Id"].Value);
					_postItem._postKind = int.Parse(_getPostInfo.Attributes["Kind"].Value);
					_postItem._postName = _getPostInfo.Attributes["Name"].Value;
					_postItem._postInfo = _getPostInfo.Attributes["Info"].Value;
					_postItem._postReward = int.Parse(_getPostInfo.Attributes["Reward"].Value);
					_postItem._postUserId = _getPostInfo.Attributes["UserId"].Value;

					_postObject.SetActive(true);


					if(_postItem._postKind == 11 || _postItem._postKind == 12 || _postItem._postKind == 13){
						string _csCode = PlayerPrefs.GetString("CsCode");

						// A personal post meant for another user is destroyed at once. Undoing the
						// count and the offset here cancels the steps below, so the next slot
						// takes its place: _slotY -28 becomes 162, then 162-190 is -28 again.
						if(_csCode != _postItem._postUserId){
							Destroy(_postObject);
							_dataCount--;
							_slotY = _slotY + 190.0f;
						}
					}

					// Each kept slot puts the next one 190 units lower: -28, -218, -408 and so on.
					_slotY = _slotY - 190.0f;

					_dataCount++;
					

				}
			}

			// Read on every pass of the loop, so _gameVersion ends up holding the last Version
			// element's value.
			XmlNodeList _nodeList2 = _doc.SelectNodes("/rows/Version");
			
			foreach(XmlNode _getVersionInfo in _nodeList2){
				_gameVersion = _getVersionInfo.Attributes["Version"].Value;
			}
		}

		// With no Version element, _gameVersion keeps its inspector value, which is compared as it
		// stands.
		if(CheckGameVersion(_gameVersion) == false){
			if(Application.platform == RuntimePlatform.Android){
				string _message = "The version in the store \nand current version is different.\nPlease, check the update.";
				SystemMgr._systemMgr.SendMessage("ShowInfoMessage",_message);
			}
			
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				SystemMgr._systemMgr.SendMessage("UpdateCheckMessage");
			}
		}

		if(_dataCount > 0){
			_postIcon.SetActive(true);
		}
	}



	/// <summary>
	/// Exact string match with Application.version, so '1.2' and '1.2.0' count as different.
	/// </summary>
	bool CheckGameVersion (string _versionCode)
	{
		bool _checkBool = false;
		string _phoneVersion = Application.version;
		Debug.Log ("phone_" + _phoneVersion);
		if (_phoneVersion == _versionCode) {
			_checkBool = true;
		}
		return _checkBool;
	}
	
	bool CheckBundleVersionCode (string _versionCode)
	{
		bool _checkBool = false;
		string _phoneVersion = "0";
		if(int.Parse(_phoneVersion) >= int.Parse( _versionCode)){
			_checkBool = true;
		}
		
		return _checkBool;
	}
	
	
	void ConfirmPost(){
		_dataCount--;
		if(_dataCount <= 0){
			_postIcon.SetActive(false);
		}
	}
}
