/*
 * Float interval whose ContainValue includes both ends; Max spans all floats. Example: Range(2, 5)
 * contains 2 and 5 and has Diff 3; Diff is negative when End is below Start.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    public struct Range
    {
        public float Start;
        public float End;

        public float Diff => End - Start;
        public static Range Max => new Range(float.MinValue, float.MaxValue);

        public Range(float start, float end)
        {
            Start = start;
            End = end;
        }

        public bool ContainValue(float value)
        {
            return value >= this.Start && value <= this.End;
        }
    }
}
