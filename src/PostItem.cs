/*
 * One post slot. Start fills its labels and reward icon. The first click applies the reward, marks
 * the post read in PlayerPrefs under Post_ plus its id, greys the slot and tells PostMgr to lower
 * its count. PostMgr sets the public _post fields right after creating the slot.
 */
using UnityEngine;

public class PostItem : MonoBehaviour {

	public GameObject	_bnGetReward;
	public UILabel		_labelItemName;
	public UILabel		_labelItemInfo;
	public UILabel		_labelReward;

	public int 			_postId;
	public int 			_postKind;
	public string 		_postName;
	public string 		_postInfo;
	public int			_postReward;
	public string 		_postUserId;

	public GameObject[] _rewardIcon;
	UISprite			_bnBg;

	bool				_confirmed;


	void Start () {
		_confirmed = false;
		_bnBg = GetComponent<UISprite>();

		_labelItemName.text = "[" + _postName + "]";
		_labelItemInfo.text = _postInfo;
		if(_postReward > 0){
			// For 0 the label keeps its prefab text, since '###,###' would print nothing. 1500
			// shows as 1,500.
			_labelReward.text = _postReward.ToString("###,###");
		}

		// Kinds i and 10+i share icon i, so kinds 2 and 12 both show _rewardIcon[2]. Kinds outside
		// 0-3 and 10-13 show no icon.
		for(int i=0; i<4; i++){
			if(_postKind == i || _postKind == 10 + i){
			_rewardIcon[i].SetActive(true);
			}
		}
	}

	void OnClick(){
		if(!_confirmed){
			_confirmed = true;

			GetPostReward();
			// Post_<id> is the key PostMgr checks, so this post is skipped on later loads.
			PlayerPrefs.SetInt("Post_" + _postId.ToString(),1);
			_bnGetReward.SetActive(false);
			_bnBg.spriteName = "Window_05";

			PostMgr._postMgr.SendMessage("ConfirmPost");
		}


	}

	void GetPostReward(){
		// Kind 11 gives 500000 gold and kind 12 gives 100 ruby, each only when the stored CsCode
		// equals the post's UserId.
		if(_postKind == 1){
		}else if(_postKind == 2 || _postKind == 3){

		}else if(_postKind == 11){
			string _csCode = PlayerPrefs.GetString("CsCode");
			if(_csCode == _postUserId){
				SystemMgr._systemMgr.SubmitEventGold(500000);
			}
		}else if(_postKind == 12){
			string _csCode = PlayerPrefs.GetString("CsCode");
			if(_csCode == _postUserId){
				SystemMgr._systemMgr.SubmitEventRuby(100);
			}
		}else if(_postKind == 13){
			string _csCode = PlayerPrefs.GetString("CsCode");
			if(_csCode == _postUserId){
				
			}
		}
	}
}
