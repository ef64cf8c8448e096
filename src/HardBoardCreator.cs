/*
 * Builds one ring of 16 board slots, 22.5 degrees apart, around this object: one or two empty
 * boards, coloured score boards in the other slots, and 1 to 4 black boards that spin forever.
 * Each board sits under its own tagged group object. Collision handling reads that tag, and
 * recycling uses it to pick a pool. Boards are reused through three static pools shared by every
 * ring. RecycleBoards, BombBoards and RecycleSameColorBoards return boards to those pools and
 * destroy the group objects.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class HardBoardCreator : MonoBehaviour
{
    public GameObject boardPrefab;

    public GameObject emptyBoardPrefab;
    public GameObject blackBoardPrefab;

    public Material[] allMaterials;

    /// <summary>
    /// The static pools are shared by every ring and outlive the objects that filled them. init
    /// first drops entries Unity has already destroyed, since those compare equal to null.
    /// </summary>
    private static List<GameObject> boardPool = new List<GameObject>();
    private static List<GameObject> emptyBoardPool = new List<GameObject>();
    private static List<GameObject> blackBoardPool = new List<GameObject>();

    Sequence sequence = null;

    /// <summary>
    /// Black boards per ring. Values 1 to 4 take effect, and any other value adds none.
    /// </summary>
    private int blackCount = 1;

    public void setBlackCount(int count)
    {
        blackCount = count;
    }

    public void init()
    {
        boardPool.RemoveAll(board => board == null);
        emptyBoardPool.RemoveAll(board => board == null);
        blackBoardPool.RemoveAll(board => board == null);
        // 16 slots 22.5 degrees apart make a full turn.
        List<float> angles = new List<float>(16);
        for (int i = 0; i < 16; i++)
        {
            angles.Add(22.5f * i);
        }

        //get start positon
        float startAngle = 0;
        float time = 2f;
        // Black boards are spaced evenly (180, 120 or 90 degrees apart) from a start angle between
        // -360 and 360. They share one period, so the spacing holds while each group spins 360
        // degrees about local Y, linearly and forever. More boards spin slower: 2 to 3 s per turn
        // for one, 4 to 6 s for three or four.
        switch (blackCount)
        {
            case 1:
                startAngle = UnityEngine.Random.Range(0f, 360f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
                time = UnityEngine.Random.Range(2f, 3f);
                AddBlackBoard(startAngle).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                break;
            case 2:

                startAngle = UnityEngine.Random.Range(0f, 360f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
                time = UnityEngine.Random.Range(3f, 5f);
                AddBlackBoard(startAngle).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(startAngle + 180f).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);


                break;
            case 3:

                startAngle = UnityEngine.Random.Range(0f, 360f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
                time = UnityEngine.Random.Range(4f, 6f);
                AddBlackBoard(startAngle).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(startAngle + 120f).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(startAngle + 240f).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);


                break;
            case 4:
                startAngle = UnityEngine.Random.Range(0f, 360f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
                time = UnityEngine.Random.Range(4f, 6f);
                AddBlackBoard(startAngle).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(startAngle + 90f).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(startAngle + 180f).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                AddBlackBoard(startAngle + 270f).DOLocalRotate(new Vector3(0f, 360f, 0f), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                break;
        }



        //get color;
        List<Material> unusedMaterials = new List<Material>(allMaterials);

        // Picks five different materials without replacement, so allMaterials needs at least five.
        List<Material> usedMaterials = new List<Material>(5);
        for (int i = 0; i < 5; i++)
        {
            int index = UnityEngine.Random.Range(0, unusedMaterials.Count);
            usedMaterials.Add(unusedMaterials[index]);
            unusedMaterials.RemoveAt(index);

        }

        //empty board count
        int count = UnityEngine.Random.Range(1, 3);
        GameObject parentObj = new GameObject("emptyboard");
        parentObj.transform.parent = this.transform;
        parentObj.transform.localPosition = Vector3.zero;
        parentObj.gameObject.tag = "EmptyBoard";
        for (int i = 0; i < count; i++)
        {
            GameObject board;
            if (emptyBoardPool.Count > 0)
            {
                board = emptyBoardPool[0];
                board.SetActive(true);
                emptyBoardPool.Remove(board);
            }
            else
            {
                board = Instantiate(emptyBoardPrefab);
            }

            board.transform.parent = parentObj.transform;
            board.transform.localPosition = Vector3.zero;
            board.transform.eulerAngles = new Vector3(0, angles[i], 0);
        }
        angles.RemoveRange(0, count);


        // add score boards



        count = angles.Count;
        // The remaining 14 or 15 slots each get their own AddScore group, with colours cycling
        // through the five picks. With 14 slots, the first four colours appear three times and the
        // fifth twice.
        for (int i = 0; i < count; i++)
        {
            parentObj = new GameObject("board" + i);
            parentObj.transform.parent = this.transform;
            parentObj.transform.localPosition = Vector3.zero;
            parentObj.gameObject.tag = "AddScore";

            GameObject board;
            if (boardPool.Count > 0)
            {
                board = boardPool[0];
                board.SetActive(true);
                boardPool.Remove(board);
            }
            else
            {
                board = Instantiate(boardPrefab);
            }

            board.transform.parent = parentObj.transform;
            board.transform.localPosition = Vector3.zero;
            board.transform.eulerAngles = new Vector3(0, angles[i], 0);
            board.GetComponent<MeshRenderer>().material = usedMaterials[i % usedMaterials.Count];
        }

        angles.RemoveRange(0, count);
        // Turns the ring by a random whole number of degrees, 0 to 359, so the gap and colours
        // start somewhere new each time.
        this.transform.Rotate(0, UnityEngine.Random.Range(0, 360), 0);
    }

    /// <summary>
    /// Takes a black board from its pool, or instantiates one, and wraps it in a BlackBoard group.
    /// It returns the group, so the spin tween in init turns the group and the board together.
    /// </summary>
    private Transform AddBlackBoard(float angle)
    {

        GameObject parentObj = new GameObject("BlackBoard");
        parentObj.transform.parent = this.transform;
        parentObj.transform.localPosition = Vector3.zero;
        parentObj.gameObject.tag = "BlackBoard";
        GameObject board;
        if (blackBoardPool.Count > 0)
        {
            board = blackBoardPool[0];
            board.SetActive(true);
            blackBoardPool.Remove(board);
        }
        else
        {
            board = Instantiate(blackBoardPrefab);
        }

        board.transform.parent = parentObj.transform;
        board.transform.localPosition = Vector3.zero;
        board.transform.eulerAngles = new Vector3(0, angle, 0);

        return parentObj.transform;

    }

    /// <summary>
    /// Returns every group's boards to the pools, destroys the groups and deactivates the ring. The
    /// loop runs backwards because each call unparents a child and shrinks childCount.
    /// </summary>
    public void RecycleBoards()
    {
        if (sequence != null)
        {
            sequence.Kill();
            sequence = null;
        }

        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            RecycleSameColorBoards(child.gameObject);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Detaches every group left on the ring and flings it outward for 1 s, then pools it. The
    /// direction is the flattened world position of the group's first board's first child, so board
    /// prefabs need a child. A child at (1, 5, 1) sends the group to about (7.07, y, 7.07), at its
    /// own height. A child exactly above the origin normalizes to zero and sends the group to the
    /// centre.
    /// </summary>
    public void BombBoards()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform boardParent = transform.GetChild(i);
            boardParent.SetParent(null);

            Vector3 pos = boardParent.GetChild(0).GetChild(0).position;
            pos.y = 0f;
            Vector3 to = pos.normalized * 10f;
            to.y = boardParent.position.y;
            Sequence sq = DOTween.Sequence();
            sq.Append(boardParent.DOMove(to, 1f).SetEase(Ease.OutQuart));
            sq.AppendCallback(() =>
            {
                RecycleSameColorBoards(boardParent.gameObject);
            });
        }
    }

    /// <summary>
    /// Deactivates each board and pools it by its group's tag: EmptyBoard or EmptyBoardAddedScore
    /// go to the empty pool, BlackBoard to the black pool, and every other tag to the score pool.
    /// It then unparents and destroys the group. The unparenting matters because Destroy waits
    /// until the frame ends, and BombBoards, sent straight after, would otherwise still find the
    /// group.
    /// </summary>
    public void RecycleSameColorBoards(GameObject board)
    {
        for (int i = board.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = board.transform.GetChild(i);
            child.SetParent(null);
            child.gameObject.SetActive(false);


            if (board.CompareTag("EmptyBoard") || board.CompareTag("EmptyBoardAddedScore"))
            {
                emptyBoardPool.Add(child.gameObject);
            }
            else if (board.CompareTag("BlackBoard"))
            {
                blackBoardPool.Add(child.gameObject);
            }
            else
            {
                boardPool.Add(child.gameObject);
            }
        }
        board.transform.SetParent(null);
        Destroy(board);
    }
}
