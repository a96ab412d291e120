using UnityEngine;

public static class AchieveType
{
	public const int KingdomLv = 0;
}

/// <summary>
/// Three tables of seven steps: kind 0 (kingdom level), 1 (building) and 2 (item total) use A, B and C.
/// A step is done once, pays its gold and is reported to the leaderboard as kind * 7 + step.
/// </summary>
public class AchieveMgr : MonoBehaviour
{
	public static AchieveMgr _achieveMgr;

	void Awake()
	{
		_achieveMgr = this;
	}

	public void CheckAchieveData(int _kind, int _value)
	{
		string _table = "ABC"[_kind].ToString();
		int[] _guide = _kind == 0 ? SystemDataMgr._systemDataMgr._guideAchieveA : _kind == 1 ? SystemDataMgr._systemDataMgr._guideAchieveB : SystemDataMgr._systemDataMgr._guideAchieveC;
		long[] _reward = _kind == 0 ? SystemDataMgr._systemDataMgr._rewardAchieveA : _kind == 1 ? SystemDataMgr._systemDataMgr._rewardAchieveB : SystemDataMgr._systemDataMgr._rewardAchieveC;

		for(int j = 0; j < 7; j++)
		{
			if(PlayerPrefs.GetInt("Achieve" + _table + j) == 0 && _guide[j] <= _value)
			{
				PlayerPrefs.SetInt("Achieve" + _table + j, 1);
				SystemMgr._systemMgr.SubmitEventGold(_reward[j]);
				GameObject.Find("GpsMgr").SendMessage("reportAchievement", _kind * 7 + j);
			}
		}
	}
}
