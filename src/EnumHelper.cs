/*
 * Enum lookups: EnumIndex gives the position of an int among the values from Enum.GetValues, or -1
 * if it is absent, and FromString returns default(T) for any name that is not defined.
 */
using System;

public static class EnumHelper
{
    public static int EnumIndex<T>(int value)
    {
        var i = 0;
        foreach (var enumObj in Enum.GetValues(typeof (T)))
        {
            if ((int) enumObj == value)
            {
                return i;
            }
            i++;
        }
        return -1;
    }

    public static T FromString<T>(string str)
    {
        if (!Enum.IsDefined(typeof (T), str))
        {
            return default(T);
        }
        return (T) Enum.Parse(typeof (T), str);
    }
}
