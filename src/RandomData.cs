/*
 * Returns a list of random indices in the range 0 to dataCount - 1, with or without repeats.
 */
using System;
using System.Collections.Generic;

public static class RandomData
{
    static Random random = new Random();

    public static List<int> RandomNum(int wantNum, int dataCount, bool duplicate = true)
    {
        int need = wantNum;
        HashSet<int> addSets = new HashSet<int>();
        List<int> backList = new List<int>();
        if (dataCount == 0)
        {
            return backList;
        }

        // Without repeats there can be at most dataCount distinct indices. For example, wantNum 5
        // and dataCount 3 gives the three indices 0, 1 and 2 in random order.
        if (!duplicate && need > dataCount)
        {
            need = dataCount;
        }

        while (backList.Count < need)
        {
            // Random.Next excludes its upper bound, so indices run from 0 to dataCount - 1.
            var randomu = random.Next(0, dataCount);
            if (duplicate)
            {
                backList.Add(randomu);
            }
            else
            {
                if (addSets.Add(randomu))
                {
                    backList.Add(randomu);
                }
            }
        }

        return backList;
    }
}
