using System.Collections.Generic;

// Base of the question managers: subclasses fill dataConfigs_ in InitDataConfig; GetDataConfig picks a question.
public class BaseDataManager
{
    private static BaseDataManager instance_ = null;
    protected Dictionary<string, BaseConfig> dataConfigs_ = new Dictionary<string, BaseConfig>();

    public static BaseDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new BaseDataManager();
        }
        return instance_;
    }

    protected virtual void InitDataConfig()
    {
    }

    public void InitData()
    {
        // Cleared first, so a repeated InitData starts from an empty set.
        dataConfigs_.Clear();
        InitDataConfig();
    }

    // shuffles the array in place
    public void UpsetArray(string[] array)
    {
        MyMathf.confuseList(array);
    }

    // a random question of that difficulty (of any when none has it)
    public BaseConfig GetDataConfig(int difficulty, bool b)
    {
        // Filled lazily on first use when InitData has not run.
        if (dataConfigs_.Count <= 0)
        {
            InitDataConfig();
        }
        List<BaseConfig> all = new List<BaseConfig>(dataConfigs_.Values);
        // When no question has the requested difficulty, it picks from all questions. The bool
        // argument is not read.
        List<BaseConfig> list = all.FindAll(c => c.Difficulty == difficulty);
        return MyMathf.GetRandomInList(list.Count > 0 ? list : all);
    }
}
