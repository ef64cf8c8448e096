/*
 * Builds a variant ring of sixteen slots and recycles it through pools separate from
 * BoardCreator's. `init` places 2–3 change-colour boards in the first slots and four groups of 2–3
 * boards in black material next. The remaining slots get either empty boards or one more black
 * group, depending on `hasSpace`. `RecycleBoards`, `BombBoards` and `RecycleSameColorBoards` take
 * the ring apart. Every board goes back to the pool for its group's tag, so the next `init` takes
 * from these lists before instantiating prefabs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ChangeColorBoardCreator : MonoBehaviour
{

    /// <summary>
    /// These static lists are shared by all ChangeColorBoardCreator instances and are separate from
    /// BoardCreator's lists of the same names.
    /// </summary>
    static List<GameObject> boardPool = new List<GameObject>();
    static List<GameObject> changeColorPool = new List<GameObject>();
    static List<GameObject> emptyBoardPool = new List<GameObject>();
    public void init(bool hasSpace)
    {
        // Drops pooled boards already destroyed elsewhere, which Unity reports as null.
        boardPool.RemoveAll(board => board == null);
        changeColorPool.RemoveAll(board => board == null);
        emptyBoardPool.RemoveAll(board => board == null);
        // Sixteen slot angles 22.5° apart. Each block removes its used slots from the front, so
        // later blocks start after them.
        List<float> angles = new List<float>(16);
        for (int i = 0; i < 16; i++)
        {
            angles.Add(360f / 16 * i);
        }


        GameObject changeColorParent = new GameObject("boardChangeColor");
        changeColorParent.transform.parent = transform;
        changeColorParent.transform.localPosition = Vector3.zero;
        changeColorParent.gameObject.tag = "ChangeColor";


        GameObject tempObj;
        // The integer range excludes 4, so there are 2 or 3 change-colour boards, always in slots
        // 0 to 2.
        int changeColorCount = Random.Range(2, 4);
        for (int j = 0; j < changeColorCount; j++)
        {
            if (changeColorPool.Count > 0)
            {
                tempObj = changeColorPool[0];
                tempObj.SetActive(true);
                changeColorPool.Remove(tempObj);
            }
            else
            {
                tempObj = Instantiate(changeColorPrefab);
            }


            tempObj.transform.parent = changeColorParent.transform;
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.eulerAngles = new Vector3(0, angles[j], 0);
        }
        angles.RemoveRange(0, changeColorCount);


        GameObject parent;
        // Four groups of 2 or 3 boards use 8 to 12 slots. Together with the change-colour boards,
        // 10 to 15 slots are taken and 1 to 6 remain.
        for (int i = 0; i < 4; i++)
        {
            parent = new GameObject("board" + i);
            parent.transform.parent = transform;
            parent.transform.localPosition = Vector3.zero;
            // These groups hold plain board prefabs tagged BlackBoard. On recycling they fall to
            // the default branch and return to boardPool.
            parent.gameObject.tag = "BlackBoard";
            int childCount = Random.Range(2, 4);
            for (int j = 0; j < childCount; j++)
            {
                if (boardPool.Count > 0)
                {
                    tempObj = boardPool[0];
                    tempObj.SetActive(true);
                    boardPool.Remove(tempObj);
                }
                else
                {
                    tempObj = Instantiate(boardPrefab);
                }


                tempObj.transform.parent = parent.transform;
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.transform.eulerAngles = new Vector3(0, angles[j], 0);
                // A pooled board may keep an earlier material, so blackMaterial is assigned each
                // time.
                tempObj.GetComponent<MeshRenderer>().material = blackMaterial;
            }
            angles.RemoveRange(0, childCount);
        }
        // With hasSpace the leftover slots become empty boards; without it they become one more
        // black group, so the ring has no gap.
        if (hasSpace)
        {
            int count = angles.Count;
            parent = new GameObject("emptyboard");
            parent.transform.parent = transform;
            parent.transform.localPosition = Vector3.zero;
            parent.gameObject.tag = "EmptyBoard";

            for (int i = 0; i < count; i++)
            {
                if (emptyBoardPool.Count > 0)
                {
                    tempObj = emptyBoardPool[0];
                    tempObj.SetActive(true);
                    emptyBoardPool.Remove(tempObj);
                }
                else
                {
                    tempObj = Instantiate(emptyBoardPrefab);
                }


                tempObj.transform.parent = parent.transform;
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.transform.eulerAngles = new Vector3(0, angles[i], 0);
            }
            angles.RemoveRange(0, count);
        }
        else
        {
            parent = new GameObject("boardall");
            parent.transform.parent = transform;
            parent.transform.localPosition = Vector3.zero;
            parent.gameObject.tag = "BlackBoard";
            // Reads angles.Count each pass, which stays fixed because nothing is removed inside
            // this loop.
            for (int j = 0; j < angles.Count; j++)
            {
                if (boardPool.Count > 0)
                {
                    tempObj = boardPool[0];
                    tempObj.SetActive(true);
                    boardPool.Remove(tempObj);
                }
                else
                {
                    tempObj = Instantiate(boardPrefab);
                }

                tempObj.transform.parent = parent.transform;
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.transform.eulerAngles = new Vector3(0, angles[j], 0);
                tempObj.GetComponent<MeshRenderer>().material = blackMaterial;
            }
        }

        // Turns the whole ring by a random whole number of degrees from 0 to 359.
        transform.Rotate(0, Random.Range(0, 360), 0);
    }
    public GameObject boardPrefab;
    public GameObject changeColorPrefab;
    public Material blackMaterial;
    public GameObject emptyBoardPrefab;

    public void RecycleBoards()
    {
        if (sequence != null)
        {
            sequence.Kill();
            sequence = null;
        }
        // Iterates from the end because each recycled group is unparented at once, which would
        // skip children if counted forward.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform parent = transform.GetChild(i);
            RecycleSameColorBoards(parent.gameObject);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pushes each detached group 10 units out along its flattened direction from the world origin,
    /// with an InExpo ease over one second. The sequence then recycles that group.
    /// </summary>
    public void BombBoards()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform boardParent = transform.GetChild(i);
            boardParent.SetParent(null);

            // Uses the world position of the first child's first child, so each group needs a
            // board whose first child exists.
            Vector3 direction = boardParent.GetChild(0).GetChild(0).position;
            direction.y = 0;
            Vector3 endPos = direction.normalized * 10;
            endPos.y = boardParent.position.y;
            Sequence seq = DOTween.Sequence();
            seq.Append(boardParent.DOMove(endPos, 1f).SetEase(Ease.InExpo));
            seq.AppendCallback (()=>{ RecycleSameColorBoards(boardParent.gameObject); });

        }
    }



    private Sequence sequence;
    /// <summary>
    /// ChangeColor groups return to changeColorPool, empty groups to emptyBoardPool and every other
    /// tag to boardPool. The emptied group is then destroyed.
    /// </summary>
    public void RecycleSameColorBoards(GameObject board)
    {
        for (int i = board.transform.childCount - 1; i >= 0; i--)
        {
            Transform tempObj = board.transform.GetChild(i);
            // The board is detached before its group is destroyed, so it stays alive for reuse.
            tempObj.SetParent(null);
            tempObj.gameObject.SetActive(false);
            if (board.CompareTag("EmptyBoard") || board.CompareTag("EmptyBoardAddedScore"))
            {
                emptyBoardPool.Add(tempObj.gameObject);
            }
            else if (board.CompareTag("ChangeColor"))
            {
                changeColorPool.Add(tempObj.gameObject);
            }
            else
            {
                boardPool.Add(tempObj.gameObject);
            }
        }
        board.transform.SetParent(null);
        Destroy(board.gameObject);
    }
}
