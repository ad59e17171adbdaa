/*
 * Random picks built on UnityEngine.Random, plus a shuffle using System.Random: a uniform item
 * from a list or index range, an item chosen by integer weights, and a shuffled copy of a list.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public static class RandomHelper
{
    /// <summary>
    /// Unity's int Range excludes max, while the float overload below can return max.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static float RandomRange(float min, float max)
    {
        return Random.Range(min, max);
    }

    public static T RandomItem<T>(List<T> list, int min = 0, int max = -1)
    {
        if (list == null || list.Count <= 0)
        {
            return default(T);
        }

        // A max of -1 means the end of the list, so the default call picks any index from 0 to
        // Count-1.
        if (max == -1)
        {
            max = list.Count;
        }

        return list[RandomRange(min, max)];
    }

    public static T RandomItemByWeights<T>(List<T> list, List<int> weightsList)
    {
        if (list.Count != weightsList.Count)
        {
            return default(T);
        }

        int totalWeights = 0;
        foreach (int weights in weightsList)
        {
            totalWeights += weights;
        }

        // ran runs from 0 to total - 1; with weights [2,3], 0-1 picks the first and 2-4 the
        // second.
        int ran = Random.Range(0, totalWeights);

        for (int i = 0; i < list.Count; i++)
        {
            if (ran < weightsList[i])
            {
                return list[i];
            }
            else
            {
                ran -= weightsList[i];
            }
        }

        return default(T);
    }

    public static List<T> RandomSortList<T>(List<T> listT)
    {
        System.Random random = new System.Random();
        List<T> newList = new List<T>();
        foreach (T item in listT)
        {
            // Each item goes into one of Count+1 slots of the new list, chosen at random; the
            // input list is left unchanged.
            newList.Insert(random.Next(newList.Count + 1), item);
        }

        return newList;
    }
}
