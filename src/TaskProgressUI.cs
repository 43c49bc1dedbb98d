/*
 * Fills in a level's three star objectives: one sprite per star slot, plus a label holding the
 * barrier table's objective text and a progress count. ArrCurentGameStar has two columns per star;
 * column 0 decides the sprite and the shown count, and column 1 holds the goal or -1. The code
 * reads rows 0 to 2 directly, so it needs at least three rows and three labels.
 */
using Table;
using UnityEngine;

public class TaskProgressUI : MonoBehaviour {
	public UISprite[] spStar;
	public UILabel[] lbText;
	public void Initialization(){//进度条
		// Length / 2 is the row count, because each row has two columns; spStar needs at least
		// that many entries.
		for (int i = 0;i<Singleton<LevelDataMgr>.Instance.ArrCurentGameStar.Length/2;i++){
			// -1 in column 0 picks one star sprite, and any other value picks the other.
			if (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[i,0]==-1){
				spStar[i].spriteName = "ICON_star86";
			}else {
				spStar[i].spriteName = "xingxing1";
			}
		}
		uint _id = (uint)Singleton<LevelDataMgr>.Instance.ICurLevelID;
		int _victoryA = 0;
		int _victoryB = 0;
		int _victoryC = 0;
		string _victoryAstr = string.Empty;
		string _victoryBstr = string.Empty;
		string _victoryCstr = string.Empty;
		
		// When column 0 is -1, the shown count falls back to column 1, so progress reads like "(5
		// / 5)"; otherwise it shows the current value, as in "(2 / 5)".
		_victoryA = (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 0] == -1) ? Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 1]: Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 0];
		_victoryB = (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 0] == -1) ? Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 1]: Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 0];
		_victoryC = (Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 0] == -1) ? Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 1]: Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 0];

		// A goal of -1 shows only the objective text, with no count after it.
		_victoryAstr = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 1] == -1 ? Logic.StaticData.KBarrierTableInfo.Get(_id).acStar1 :  Logic.StaticData.KBarrierTableInfo.Get(_id).acStar1
				+ "(" + _victoryA + " / " +  Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[0, 1] + ")";
		_victoryBstr = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 1] == -1 ? Logic.StaticData.KBarrierTableInfo.Get(_id).acStar2 :  Logic.StaticData.KBarrierTableInfo.Get(_id).acStar2 
				+ "(" + _victoryB + " / " +  Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[1, 1] + ")";
		_victoryCstr = Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 1] == -1 ? Logic.StaticData.KBarrierTableInfo.Get(_id).acStar3 :  Logic.StaticData.KBarrierTableInfo.Get(_id).acStar3 
				+ "(" + _victoryC + " / " +  Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[2, 1] + ")";

		lbText[0].text = _victoryAstr;
		lbText[1].text = _victoryBstr;
		lbText[2].text = _victoryCstr;
	}
}
