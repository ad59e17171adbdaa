using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 一般碰撞器
    /// </summary>
    public class ColliderNormal : ColliderBase
    {
    }
}
