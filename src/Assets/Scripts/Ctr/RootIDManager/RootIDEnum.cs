// Ids of the root panels (named after their panel scripts, see UIManager).
public enum RootIDEnum
{
    None,
    MainPanel,
    LevelPanel,
    DekaronPanel,
    PKPanel,
    ClassicalIdiomStoriesPanel,
    MatchPanel,
    MatchRankPanel,
    QuizPanel,
    LinkPanel,
    GuessPanel,
    FlyBirdPanel,
    MolePanel,
    BallutePanel,
    PKRankListsPanelContr,
    PKRankListPanel
}
