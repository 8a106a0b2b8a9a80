/*
 * Lazily creates one shared manager that opens one of three mini-game panels for a match, picking
 * one at random when no type is given. Each panel gets the same first argument, the opponent info
 * and the bell flag.
 */
using UnityEngine;

public class MatchCreateGameManager
{
    string[] pkTypeArr = { "FlyBird","Mole","Ballute"};

    private MatchCreateGameManager() { }

    private static MatchCreateGameManager instance_ = null;
    public static MatchCreateGameManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new MatchCreateGameManager();
        }
        return instance_;
    }

    /// <summary>
    /// 创建游戏
    /// 参数 gameType: null:随机生成 FlyBird:小鸟的游戏
    /// </summary>
    public void CreateGame(string gameType = null, MatchOpponentInfo matchOpponentInfo = null, bool bBell = false)
    {
        if (gameType == null)
        {
            // The int overload of Range excludes its upper bound, so index runs from 0 to 2 and
            // every entry can be picked.
            int index = Random.Range(0, pkTypeArr.Length);
            gameType = pkTypeArr[index];
        }

        switch (gameType)
        {
            case "FlyBird":
                FlyBirdPanel.Create(100,matchOpponentInfo,bBell);
                break;
            case "Mole":
                MolePanel.Create(100, matchOpponentInfo, bBell);
                break;
            case "Ballute":
                BallutePanel.Create(100, matchOpponentInfo, bBell);
                break;
            // An unrecognised type opens nothing.
            default:
                break;
        }
    }
}
