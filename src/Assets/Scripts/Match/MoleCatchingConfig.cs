/*
 * FourShortConfig holds one idiom puzzle: its text, its candidate characters and an answer
 * character chosen at random from the idiom on first read. From these it derives per-character
 * lists, where the answer falls in the idiom, and the idiom with those positions blanked out.
 * MoleRangeConfig loads weighted value tables, each keyed by a "min,max" range string. It returns
 * a weighted random value from a table whose range contains the input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FourShortConfig
{
    protected int id_;
    protected int challenge_; //对应属性id
    protected int difficulty_; //对应属性难度
    protected string name_; //成语
    protected string candidates_; //候选字
    /// <summary>
    /// Empty until the Answer getter picks a character or a setter assigns one.
    /// </summary>
    protected string answer_ = string.Empty;
    /// <summary>
    /// Shared by GetList, which clears and refills it. Every call returns this same list instance.
    /// </summary>
    protected List<string> phraseList_ = new List<string>();

    public FourShortConfig()
    { }
    /// <summary>
    /// Copies through the Answer getter, so a source with no answer yet gets a random one picked
    /// and stored at copy time.
    /// </summary>
    public FourShortConfig(FourShortConfig config)
    {
        id_ = config.ID;
        challenge_ = config.Challenge;
        difficulty_ = config.Difficulty;
        name_= config.Name;
        candidates_ = config.Candidates;
        answer_ = config.Answer;
    }
    
    /// <summary>
    /// answer_ is not reset here, so an answer picked earlier is kept after reloading.
    /// </summary>
    public void Load(MiniJson.JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        challenge_ = json.Get("challenge").GetInt();
        difficulty_ = json.Get("difficulty").GetInt();
        name_ = json.Get("name").GetString();
        candidates_ = json.Get("candidates").GetString();
    }

    /// <summary>
    /// 图鉴ID
    /// </summary>
    public int ID
    {
        get { return id_; }
        set { id_ = value; }
    }

    /// <summary>
    /// 属性ID
    /// </summary>
    public int Challenge
    {
        get { return challenge_; }
        set { challenge_ = value; }
    }

    /// <summary>
    /// 参考0～7
    /// </summary>
    public int Difficulty
    {
        get { return difficulty_; }
        set { difficulty_ = value; }
    }

    /// <summary>
    /// 成语
    /// </summary>
    public string Name
    {
        get { return name_; }
        set { name_ = value; }
    }
	
	// 获取成语中的单个文字列表
    public List<string> GetNameWords()
    {
        List<string> words = new List<string>();

        char[] chs = name_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string s = new String(chs, i, 1);
            words.Add(s);
        }

        return words;
    }

    /// <summary>
    /// 候选字
    /// </summary>
    public string Candidates
    {
        get { return candidates_; }
        set { candidates_ = value; }
    }
	
	// 获取候选字单个文字列表
    public List<string> GetCandidatesWords()
    {
        List<string> words = new List<string>();

        char[] chs = candidates_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string s = new String(chs, i, 1);
            words.Add(s);
        }

        return words;
    }

    /// <summary>
    /// 成语应该包含的字
    /// </summary>
    public string Answer
    {
        get
        {
            if (string.IsNullOrEmpty(answer_))
            {
                // Picked once, then kept, so later reads return the same character.
                answer_ = MyMathf.GetRandomInList<string>(GetNameWords());
            }

            return answer_;
        }
        set
        {
            answer_ = value; 
        }
    }

	// 获取正确的应该包含字的列表
    public List<string> GetAnswerWords()
    {
        List<string> words = new List<string>();

        // Reads the field, not the getter. The list is empty until Answer has been read or set.
        char[] chs = answer_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string s = new String(chs, i, 1);
            words.Add(s);
        }

        return words;
    }
	
	// 获取正确成语中落点位置
    public int[] GetShortIndexs()
    { 
        // Collects the first index in the idiom of each answer character, storing only indexes
        // above 0. Unfilled slots stay 0. Example: idiom ABCD with answer C gives [2]. Answer A
        // gives [0] from the unfilled slot.
        List<string> asList = GetAnswerWords();
        int[] asArr = new int[asList.Count];

        int j = 0;
        foreach (string word in asList)
        {
            int index = name_.IndexOf(word);
            if (index > 0)
            { 
                asArr[j] = index;
                j++;
            }
        }
        
        return asArr;
    }

	// 获取正确答案中的落点位置
    public int GetShortIndex()
    {
        // Applies only to a single-character answer. Longer or empty answers give -1.
        if (GetAnswerWords().Count == 1)
        {
            return name_.IndexOf(answer_);
        }

        return -1;
    }

	// 获取确定的文字列表
    public List<string> GetSureWords()
    {
        // Keeps the idiom's characters but puts an empty string at each position from
        // GetShortIndexs. Example: ABCD with answer C gives ["A", "B", "", "D"].
        List<string> sureStrs = new List<string>();
        List<string> nameWords = GetNameWords();
        int[] arr = GetShortIndexs();

        for(int i = 0 ; i < nameWords.Count; i++)
        {
            bool bo = false;
            foreach(int j in arr)
            {
                if (j == i)
                {
                    sureStrs.Add(string.Empty);
                    bo = true;
                    break;
                }
            }
            if(bo)
            {
                continue;
            }
            sureStrs.Add(nameWords[i]);
        }

        return sureStrs;
    }
	
	// 获取文字列表
    public List<string> GetList()
    {
        phraseList_.Clear();

        char[] chs = name_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string s = new String(chs, i, 1);
            phraseList_.Add(s);
        }

        return phraseList_;
    }
}

public class MoleRangeConfig
{
    /// <summary>
    /// Keyed by the raw range string, such as "1,5", with both bounds inclusive.
    /// </summary>
    private Dictionary<string, RangeConfig> rangeDict = new Dictionary<string, RangeConfig>();

    class RangeConfig
    {
        public int totalWeight = 0;
        public Dictionary<int, int> dict = new Dictionary<int, int>();
    }

    public void Load(MiniJson.JsonValue json)
    {
        for (int i = 0; i < json.GetLength(); i++)
        {
            MiniJson.JsonValue obj = json.Get(i);

            RangeConfig rConfig = new RangeConfig();
            // A later entry with the same range string replaces the earlier table.
            rangeDict[obj.Get("range").GetString()] = rConfig;
            MiniJson.JsonValue rangeValue = obj.Get("rangeValue"); 
            for (int j = 0; j < rangeValue.GetLength(); j++)
            {
                MiniJson.JsonValue rObj = rangeValue.Get(j);
                rConfig.dict[rObj.Get("Value").GetInt()] = rObj.Get("Weight").GetInt();
                rConfig.totalWeight += rObj.Get("Weight").GetInt();
            }
        }
    }

    /// <summary>
    /// 区间内按权重概率返回区间内的某个值
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int GetRangeValue(int value)
    {
        // Returns -1 when no range contains the value. If several ranges match, a later match
        // overwrites target.
        int target = -1;

        //区间内按权重概率取值
        foreach (KeyValuePair<string, RangeConfig> p in rangeDict)
        {
            string str = p.Key;
            string[] arr = str.Split(',');
            int[] rangeArr = new int[arr.Length];
            // The key must hold at least two comma-separated integers, or indexing or parsing
            // throws.
            rangeArr[0] = int.Parse(arr[0]);
            rangeArr[1] = int.Parse(arr[1]);
            if (value <= rangeArr[1] && value >= rangeArr[0])
            {
                RangeConfig config = p.Value;
                // The integer Random.Range excludes its maximum, so random lies in 0 up to
                // totalWeight minus one. Example with weights {3:2, 5:6}: the total is 8, random
                // 0–1 picks 3 and random 2–7 picks 5.
                int random = UnityEngine.Random.Range(0, config.totalWeight);
                int curValue = 0;
                foreach (KeyValuePair<int, int> rList in config.dict)
                {
                    int rMax = rList.Value + curValue;
                    if (random >= curValue && random < rMax)
                    {
                        target = rList.Key;
                        break;
                    }
                    curValue += rList.Value;
                }
            }
        }
        return target;
    }
}
