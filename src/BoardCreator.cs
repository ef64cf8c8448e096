/*
 * Builds a ring of sixteen wedge boards around this object and returns them to shared pools when a
 * round ends. `init` splits the sixteen 22.5° slots into five coloured groups and fills the rest
 * with empty boards. It also adds `blackCount` black boards, each spinning on its own.
 * `RecycleBoards` and `BombBoards` take the groups apart again. `RecycleSameColorBoards`
 * deactivates every board and files it into a pool chosen by its group's tag, so later `init`
 * calls reuse boards before instantiating new ones.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BoardCreator : MonoBehaviour {

	/// <summary>
	/// Static, so every BoardCreator shares these pools. Recycling adds to the end and creation
	/// takes from index 0, so a prefab is instantiated only when the matching pool is empty.
	/// </summary>
	static List<GameObject> boardPool = new List<GameObject>();
	static List<GameObject> emptyBoardPool = new List<GameObject>();
	static List<GameObject> blackBoardPool = new List<GameObject>();

	public GameObject boardPrefab;
	public GameObject emptyBoardPrefab;

	public GameObject blackBoardPrefab;

	/// <summary>
	/// init draws five distinct entries from this array, so it must hold at least five.
	/// </summary>
	public Material[] allMaterials;
	private Sequence sequence;

    /// <summary>
    /// Set through setBlackCount before init. Only the values 1 to 4 create black boards; any other
    /// value creates none.
    /// </summary>
    private int blackCount = 1;
    public void setBlackCount(int count)
    {
        blackCount = count;
    }
	public void init(bool isRotate = true)
    {
		// Unity objects destroyed elsewhere compare equal to null, so this pruning keeps dead
		// references out of reuse.
		boardPool.RemoveAll(board => board == null);
		emptyBoardPool.RemoveAll(board => board == null);
		blackBoardPool.RemoveAll(board => board == null);
		// Slot angles 0, 22.5, … 337.5. Groups take slots from the front and then remove them, so
		// no two boards share a slot.
		List<float> angles = new List<float>(16);

        for (int i = 0; i < 16; i++) {
			angles.Add(360f / 16 * i);
		}

		float randomAngle = 0;
		float duration = 2;
		// The black boards are spaced evenly from one random start and share one duration, so the
		// spacing holds while they spin. With 3 boards starting at -50 they sit at -50, 70 and
		// 190.
		switch (blackCount) {
			case 1:

                // A magnitude from 0 to 360 with a random sign.
                randomAngle = Random.Range(0f, 360f) * (Random.Range(0, 2) == 0 ? -1 : 1);
                duration = Random.Range(2f, 3f);
                // The returned wrapper spins, not the board itself. Rotating to (0,360,0) in
                // FastBeyond360 mode with endless linear loops gives one full turn per duration.
                AddBlackBoard(randomAngle).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
				break;
			case 2:

                randomAngle = Random.Range(0f, 360f) * (Random.Range(0, 2) == 0 ? -1 : 1);
                duration = Random.Range(3f, 5f);
                AddBlackBoard(randomAngle).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(randomAngle+180).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

				break;
			case 3:

                randomAngle = Random.Range(0f, 360f) * (Random.Range(0, 2) == 0 ? -1 : 1);
                duration = Random.Range(4f, 6f);
                AddBlackBoard(randomAngle).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(randomAngle + 120).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(randomAngle + 240).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

				break;
			case 4:

                randomAngle = Random.Range(0f, 360f) * (Random.Range(0, 2) == 0 ? -1 : 1);
                duration = Random.Range(4f, 6f);
                AddBlackBoard(randomAngle).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(randomAngle + 90).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(randomAngle + 180).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(randomAngle + 270).DOLocalRotate(new Vector3(0, 360, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

				break;
		}

		List<Material> unusedMaterials = new List<Material>(allMaterials);

		List<Material> usedMaterials = new List<Material>(5);
		// Each draw is removed from unusedMaterials, so the five chosen materials are all
		// different.
		for (int j = 0; j < 5; j++) {
			int random = Random.Range(0, unusedMaterials.Count);
			usedMaterials.Add(unusedMaterials[random]);
			unusedMaterials.RemoveAt(random);
		}
		GameObject parent;
		for (int i = 0; i < usedMaterials.Count; i++) {
			parent = new GameObject("board" + i);
			parent.transform.parent = transform;
			parent.transform.localPosition = Vector3.zero;
			parent.gameObject.tag = "AddScore"; // 碰到此黑板增加分数,包含白板 -- 白板用的预制体不同
			GameObject tempObj;
			// Integer Random.Range excludes the upper bound, so each group gets 2 or 3 boards.
			// Five groups use 10 to 15 slots, leaving 1 to 6 for empty boards.
			int childCount = Random.Range(2, 4);
			for (int j = 0; j < childCount; j++) {
				if (boardPool.Count > 0) {
					tempObj = boardPool[0];
					tempObj.SetActive(true);
					boardPool.Remove(tempObj);
				} else {
					tempObj = Instantiate(boardPrefab);
				}


                tempObj.transform.parent = parent.transform;
				tempObj.transform.localPosition = Vector3.zero;
				// Index j restarts at 0 for every group because the previous group's slots were
				// removed from the front.
				tempObj.transform.eulerAngles = new Vector3(0, angles[j], 0);
				// The material is set on every board, because a pooled board may still carry an
				// earlier colour.
				tempObj.GetComponent<MeshRenderer>().material = usedMaterials[i];
			}
			angles.RemoveRange(0, childCount);

		}

		// Every slot the coloured groups left becomes an empty board, so all sixteen slots are
		// filled.
		int count = angles.Count;
		parent = new GameObject("emptyboard");
		parent.transform.parent = transform;
		parent.transform.localPosition = Vector3.zero;
		parent.gameObject.tag = "EmptyBoard";
		GameObject tempObj2;
		for (int i = 0; i < count; i++) {
			if (emptyBoardPool.Count > 0) {
				tempObj2 = emptyBoardPool[0];
				tempObj2.SetActive(true);
				emptyBoardPool.Remove(tempObj2);
			} else {
				tempObj2 = Instantiate(emptyBoardPrefab);
			}
			tempObj2.transform.parent = parent.transform;
			tempObj2.transform.localPosition = Vector3.zero;
			tempObj2.transform.eulerAngles = new Vector3(0, angles[i], 0);
		}
		angles.RemoveRange(0, count);

		// The integer overload gives a whole number of degrees from 0 to 359. It turns the whole
		// ring, including the spinning wrappers.
		transform.Rotate(0, Random.Range(0, 360), 0);
	}

	/// <summary>
	/// Wraps one pooled or new black board in its own parent, placed at this object's origin and
	/// tagged BlackBoard. It returns the parent so the caller can tween the wrapper.
	/// </summary>
	Transform AddBlackBoard(float angle)
    {
        GameObject parent = new GameObject("BlackBoard");
        parent.transform.parent = transform;
        parent.transform.localPosition = Vector3.zero;
        parent.gameObject.tag = "BlackBoard";
        GameObject tempObj;
        if (blackBoardPool.Count > 0) {
            tempObj = blackBoardPool[0];
            tempObj.SetActive(true);
            blackBoardPool.Remove(tempObj);
        } else {
            tempObj = Instantiate(blackBoardPrefab);
        }
        tempObj.transform.parent = parent.transform;
        tempObj.transform.localPosition = Vector3.zero;
        tempObj.transform.eulerAngles = new Vector3(0, angle, 0);

        return parent.transform;
    }

	public void RecycleBoards() {
		if (sequence != null) {
			sequence.Kill();
			sequence = null;
		}
		// Walks backwards because RecycleSameColorBoards unparents each group at once, which
		// shifts the indices of the children after it.
		for (int i = transform.childCount - 1; i >= 0; i--) {
			Transform parent = transform.GetChild(i);
			RecycleSameColorBoards(parent.gameObject);
		}
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Detaches every group and slides it outward for one second, then recycles it. Unlike
	/// RecycleBoards, it leaves this object active.
	/// </summary>
	public void BombBoards() {
		for (int i = transform.childCount - 1; i >= 0; i--) {
			Transform boardParent = transform.GetChild(i);
			boardParent.SetParent(null);
			// The push direction runs from the world origin to the first child's first child,
			// flattened to the horizontal plane. A point at (3,1,4) gives (3,0,4), then an end
			// point of (6, y, 8) at the group's own height.
			Vector3 direction = boardParent.GetChild(0).GetChild(0).position;
			direction.y = 0;
			Vector3 endPos = direction.normalized * 10;
			endPos.y = boardParent.position.y;
			Sequence seq = DOTween.Sequence();
			seq.Append(boardParent.DOMove(endPos, 1f).SetEase(Ease.InExpo));
			seq.AppendCallback (()=>{ RecycleSameColorBoards(boardParent.gameObject); });

		}
	}

	/// <summary>
	/// The pool is picked from the group's tag, not the board's. AddScore groups fall to the last
	/// branch and go back to boardPool.
	/// </summary>
	public void RecycleSameColorBoards(GameObject board) {
		for (int i = board.transform.childCount - 1; i >= 0; i--) {
			Transform tempObj = board.transform.GetChild(i);
			// Each board is unparented first so that it survives the Destroy of its group.
			tempObj.SetParent(null);
			tempObj.gameObject.SetActive(false);
			if (board.CompareTag("EmptyBoard") || board.CompareTag("EmptyBoardAddedScore"))
            {
				emptyBoardPool.Add(tempObj.gameObject);
			}
            else if (board.CompareTag("BlackBoard"))
            {
                blackBoardPool.Add(tempObj.gameObject);
            }
            else {
				boardPool.Add(tempObj.gameObject);
			}
		}
		board.transform.SetParent(null);
		Destroy(board.gameObject);
	}

}
