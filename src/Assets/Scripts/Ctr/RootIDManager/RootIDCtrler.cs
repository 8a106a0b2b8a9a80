/*
 * Turns a stored integer root id back into a screen: CreatePanelByID casts it to RootIDEnum and
 * opens the matching panel, while the two navigation helpers choose the id first, one by asking
 * UIManager for the previous root id and one by clearing that history and picking the main panel.
 */
using UnityEngine;

public class RootIDCtrler 
{
    public static void CreatePanelByID(int id)
    {
        RootIDEnum rootIdType = (RootIDEnum)id;
        // A value of None is rejected with a log and nothing is created.
        if (rootIdType == RootIDEnum.None)
        {
            Debug.Log("Error at  RootIDCtrler.CreatePanelByID . errorRootId is " + id);
            return;
        }

        switch (rootIdType)
        {
            case RootIDEnum.MainPanel:
            {
                MainPanel.Create();
                return;
            }
            case RootIDEnum.LevelPanel:
            {
                // The chapter panel is rebuilt from whatever story config LevelManager currently
                // holds.
                StoryConfig config = LevelManager.GetInstance().CurStoryConfig;
                LevelManager.GetInstance().CreateChapterPanelWithAni(config);
                return;
            }
            case RootIDEnum.DekaronPanel:
            {
                DekaronPanel.Create(false);
                return;
            }

            case RootIDEnum.PKPanel:
            {
                PKPanel.Create();
                return;
            }

			case RootIDEnum.ClassicalIdiomStoriesPanel:
			{
                ClassicalIdiomStoriesPanel.Create();

				return;
			}

			case RootIDEnum.MatchPanel:
			{
                MatchPanel.Create(null);

				return;
			}

            // These mini-game ids are accepted but open nothing, so navigating to them leaves the
            // screen unchanged.
            case RootIDEnum.GuessPanel:
            case RootIDEnum.QuizPanel:
            case RootIDEnum.BallutePanel:
            case RootIDEnum.MolePanel:
            case RootIDEnum.FlyBirdPanel:
            {
                return;
            }

            case RootIDEnum.LinkPanel:
            {
                LevelManager.GetInstance().PlayGame(LevelManager.GetInstance().CurStoryConfig);
                return;
            }
			
            case RootIDEnum.MatchRankPanel:
			{
                MatchRankPanel.Create(null);

				return;
			}

            // Any integer outside the listed enum values lands here and is only logged.
            default:
            {
                Debug.Log("该ID所对应的面板不存在：" + id);
                return;
            }
        }
    }

    public static void GoBackPreviousRoot()
    {
        int rootId = UIManager.GetInstance().GetPreRootIdRemove();
        CreatePanelByID(rootId);
    }
    public static void GoMainPanel()
    {
        // The root id history is emptied first, and only then is the main panel opened.
        UIManager.GetInstance().ClearRootIdList();
        CreatePanelByID((int)(RootIDEnum.MainPanel));
    }
}
