/*
 * Reads and writes game progress in PlayerPrefs: the unicorn flag, best score, rotation count, and
 * a saved snapshot of the board, the three pending figures and the score. Snapshots are stored as
 * caret-separated integers, and the string "0" marks a cleared or never-saved snapshot.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour {


	private static SaveManager instance;

	public static SaveManager GetInstance() {
		return instance;
	}

	private void Awake() {
		instance = this;
	}

	public int SM_getUnicorn() {
		return PlayerPrefs.GetInt("unicorn", -1);

	}

	public int SM_getBestScore() {

		return PlayerPrefs.GetInt("best_score", 0);
	}

	public int SM_getRotations() {
		int _rt = PlayerPrefs.GetInt("rotations", -1);
		// -1 means never saved, so a new player starts with 10 rotations, while a stored 0 is
		// returned as 0.
		if (_rt == -1) { _rt = 10; }
		return _rt;

	}

	public void SM_setUnicorn() {
		PlayerPrefs.SetInt("unicorn", 1);
	}

	public void SM_setBestScore(int _score) {
		PlayerPrefs.SetInt("best_score", _score);
	}

	public void SM_setRotations(int _rt) {
		PlayerPrefs.SetInt("rotations", _rt);
	}

    public void SM_setMapReserv(bool isClear = false) {
        // Runs before the isClear check, so clearing still overwrites the saved score with the
        // current one.
        SM_setReservScore(Core.GetInstance().score);
        if (isClear) {
            PlayerPrefs.SetString("MapReserv", "0");
            return;
        }

        string _reserv = string.Empty;
        NodeElement[,] map = GeneratorMap.GetInstance().mapNodes;
        // Writes 100 cells, row by row from y=0, with each colour enum value followed by '^'. For
        // example, a cell with value 2 adds "2^", so the string ends with a caret. mapNodes must
        // be at least 10 by 10.
        for (int y = 0; y < 10; y++) {
            for (int x = 0; x < 10; x++) {
                _reserv += string.Empty + (int)map[x, y].colorNode + "^";
            }
        }

        PlayerPrefs.SetString("MapReserv", _reserv);
    }

    public void SM_setFigureReserv(bool isClear = false) {
        if (isClear) {
            PlayerPrefs.SetString("FigureReserv", "0");
            return;
        }

        string _reserv = string.Empty;
        // Stores three values for the left, bottom and right groups, joined with '^' and no
        // trailing caret, for example "1^4^2".
        _reserv += (int)GeneratorMap.GetInstance().figure_group_left.current + "^";
        _reserv += (int)GeneratorMap.GetInstance().figure_group_bottom.current + "^";
        _reserv += (int)GeneratorMap.GetInstance().figure_group_right.current;
        PlayerPrefs.SetString("FigureReserv", _reserv);
    }

    public void SM_setReservScore(int _score) {
        PlayerPrefs.SetInt("ScoreReserv", _score);
    }

    public int SM_getReservScore() {
        return PlayerPrefs.GetInt("ScoreReserv", 0);
    }

    public string SM_getMapReserv() {
        return PlayerPrefs.GetString("MapReserv", "0");
    }

    public string SM_getFigureReserv() {
        return PlayerPrefs.GetString("FigureReserv", "0");
    }


}
