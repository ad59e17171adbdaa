// Stand-in for UnityEngine.AnimationCurve (held by configs; the game never evaluates one).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
