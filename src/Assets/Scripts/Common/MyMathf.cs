/*
 * Every random pick uses UnityEngine.Random.Range, whose int upper bound is exclusive.
 * confuseList, GetRandomRemoveInList and DequeueList change the list they receive, while
 * GetRandomsInList shuffles a copy and leaves its input alone.
 */
using System.Collections.Generic;
using MiniJson;

// List and array helpers (random picks, shuffle).
public static class MyMathf
{
    public static void confuseList<T>(IList<T> list)
    {
        // A Fisher–Yates shuffle: working from the end, each slot swaps with a random slot at or
        // before it, so every order is equally likely.
        for (int i = list.Count - 1; i > 0; i--)
        {
            // The bound is i + 1 because the upper bound is exclusive; this lets j equal i, so an
            // element can stay where it is.
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public static T GetRandomInList<T>(List<T> list)
    {
        // An empty list throws, because Range(0, 0) returns 0 and index 0 is then out of range.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static T GetRandomRemoveInList<T>(List<T> list)
    {
        int index = UnityEngine.Random.Range(0, list.Count);
        T item = list[index];
        list.RemoveAt(index);
        return item;
    }

    public static List<T> GetRandomsInList<T>(List<T> list, int count)
    {
        List<T> temp = new List<T>(list);
        confuseList(temp);
        // Asking for more items than the list holds returns the whole shuffled copy.
        return temp.GetRange(0, System.Math.Min(count, temp.Count));
    }

    public static T DequeueList<T>(List<T> list)
    {
        T item = list[0];
        list.RemoveAt(0);
        return item;
    }

    public static void ParseJsonIntArray(out int[] array, JsonValue json)
    {
        array = new int[json.GetLength()];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = json.Get(i).GetInt();
        }
    }
}
