/*
 * Builds a weighted pool of board type numbers for a stage and draws from it at random.
 * initBoardsIndexList must run first: it clears the list and fills it with repeated numbers, so
 * the chance of a number is its count divided by the list size. Draws are with replacement and
 * never shrink the list. StuffManagerDash treats numbers above 4 as HP boards and the rest as
 * normal boards, and sends the number, less 5 for HP boards, as setBlackCount.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageBoardListIndexCreator{
    //木板序号队列
    private List<int> boardIndexList = new List<int>();

    //获取随机木板的序号
    public int GetRandomBoardIndex() {
        if (boardIndexList.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so the position is always 0 to
            // Count − 1; for example, stage 2 returns 1 with a chance of 30/100.
            return boardIndexList[Random.Range(0, boardIndexList.Count)];
        }
        else {
            // Until initBoardsIndexList has run, the list is empty and every draw is 0, the
            // plainest type.
            return 0;
        }
    }

    /*
    * 初始化木板序号队列，各序号所占数量:
    *   0~4：普通木板 20个
    *   5~9：HP木板 10个
    */
    public void initBoardsIndexList(int stage) {
        // Clearing first keeps repeated calls, such as one per reset, from piling the counts of
        // earlier stages on top of each other.
        boardIndexList.Clear();
        // Each case appends runs of equal numbers, and run order has no effect because a draw
        // picks any position. Changing one count shifts every type's chance, because the total
        // changes too.
        switch (stage)
        {
            // Stage 1 holds only 0, so every board is type 0.
            case 1:
                for (int i = 0; i < 100; i++)
                {
                    boardIndexList.Add(0);
                }
                break;
            // Type 1 appears here for the first time, in 30 of 100 draws.
            case 2:
                for (int i = 0; i < 70; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 30; i++)
                {
                    boardIndexList.Add(1);
                }
                break;
            // An even split: types 0 and 1 each have a 50% chance.
            case 3:
                for (int i = 0; i < 50; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 50; i++)
                {
                    boardIndexList.Add(1);
                }
                break;
            // Three types at 40/30/30 out of 100, so type 0 is no longer the majority.
            case 4:
                for (int i = 0; i < 40; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 30; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 30; i++)
                {
                    boardIndexList.Add(2);
                }
                break;
            // Four types of 25 each, a 25% chance per type.
            case 5:
                for (int i = 0; i < 25; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 25; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 25; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 25; i++)
                {
                    boardIndexList.Add(3);
                }
                break;
            // Five types, 0 to 4, of 20 each; this is the last stage whose list holds exactly 100
            // entries.
            case 6:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                break;
            // Ten 5s make the list 110 long, so the first HP type has a 10/110 ≈ 9.1% chance and
            // each normal type drops to 20/110 ≈ 18.2%.
            case 7:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(5);
                }
                break;
            // Ten 6s give 120 entries; HP types together have a 20/120 ≈ 16.7% chance.
            case 8:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(5);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(6);
                }
                break;
            // 130 entries; types 5 to 7 together have a 30/130 ≈ 23.1% chance.
            case 9:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(5);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(6);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(7);
                }
                break;
            // 140 entries; the HP share rises to 40/140 ≈ 28.6%.
            case 10:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(5);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(6);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(7);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(8);
                }
                break;
            // 150 entries with all ten types present; HP boards make up 50/150, one draw in three.
            case 11:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(5);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(6);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(7);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(8);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(9);
                }
                break;
            // Any stage not listed, including 12 and above and 0 or negative values, gets the same
            // 150-entry mix as stage 11. From there, difficulty rises only through
            // StuffManagerDash's growing board count.
            default:
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(0);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(1);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(2);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(3);
                }
                for (int i = 0; i < 20; i++)
                {
                    boardIndexList.Add(4);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(5);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(6);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(7);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(8);
                }
                for (int i = 0; i < 10; i++)
                {
                    boardIndexList.Add(9);
                }
                break;
        }
    }
}
