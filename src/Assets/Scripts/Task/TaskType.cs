// Task counters; a day task and a first-time talk share the number of the counter they follow.
public enum TaskType
{
    GameTime = 1, CoinGetted, DekaronCount, MoleCount, FlyBirdCount, BalluteCount, PKCount, PKSucceedCount, PKFailedCount,
    PKStreakWinner, OnceDekaron, OncePK, OnceExam, OnceFly, OnceMole, OnceBallute
}

public enum DayTaskType
{
    GameTime = TaskType.GameTime, DekaronCount = TaskType.DekaronCount, MoleCount = TaskType.MoleCount,
    FlyBirdCount = TaskType.FlyBirdCount, BalluteCount = TaskType.BalluteCount, PKCount = TaskType.PKCount
}

public enum AchieveTalkType
{
    OnceDekaron = TaskType.OnceDekaron, OncePK = TaskType.OncePK, OnceExam = TaskType.OnceExam, OnceFly = TaskType.OnceFly,
    OnceMole = TaskType.OnceMole, OnceBallute = TaskType.OnceBallute
}

public enum TaskSumPoint { Achieve, DayTask }
