/*
 * A single root entity kept in the static Instance. It holds a type-keyed entity registry and a
 * flat component list that it ticks. Create builds it lazily once. Destroy tears it down and
 * clears Instance, so the next Create makes a fresh one. Update and FixedUpdate each walk
 * AllComponents from the end, dropping disposed components and skipping disabled ones.
 */
using System.Collections.Generic;
using UnityEngine.Assertions;

namespace IXNOVIA.Combat
{
    public sealed class MasterEntity : Entity
    {
        #region 字段属性

        /// <summary>
        /// 单例
        /// </summary>
        public static MasterEntity Instance { get; private set; }
        /// <summary>
        /// 有管理实体字典
        /// 可以根据类型找到Entity
        /// </summary>
        public Dictionary<System.Type, List<Entity>> Entities { get; private set; } = new();
        /// <summary>
        /// 所有组件列表
        /// </summary>
        public List<Component> AllComponents { get; private set; } = new();

        #endregion

        #region 管控Entity创建和销毁

        /// <summary>
        /// Private, so Create is the only way to obtain an instance.
        /// </summary>
        MasterEntity() { }

        public static MasterEntity Create()
        {
            // Later calls return the existing instance, and Init runs only on first creation.
            if (Instance == null)
            {
                Instance = new MasterEntity();
                Instance.Init();
            }

            return Instance;
        }

        private void Init()
        {
        }

        /// <summary>
        /// 外部销毁master
        /// </summary>
        public static void Destroy()
        {
            if (Instance == null)
                return;
            Entity.Destroy(Instance);
            // Cleared after Entity.Destroy so that a later Create builds a new master instead of
            // returning the destroyed one.
            Instance = null;
        }

        #endregion

        #region 生命周期

        /// <summary>
        /// 刷新所有组件，移除已销毁的组件
        /// </summary>
        /// <param name="dt"></param>
        public override void Update(float dt)
        {
            if (AllComponents.Count == 0)
                return;
            // Iterating backwards lets RemoveAt(i) drop an entry without shifting the ones not yet
            // visited. For example, with three components and index 2 disposed, indexes 0 and 1
            // are still visited next. Components appended during this pass sit above i and wait
            // for the next call.
            for (int i = AllComponents.Count - 1; i >= 0; i--)
            {
                var comp = AllComponents[i];
                if (comp.IsDisposed)
                {
                    AllComponents.RemoveAt(i);
                    continue;
                }
                // 跳过禁用
                if (comp.Disable)
                    continue;
                // 刷新
                comp.Update(dt);
            }
        }
        /// <summary>
        /// 刷新所有组件，移除已销毁的组件
        /// </summary>
        /// <param name="dt"></param>
        public void FixedUpdate(float dt)
        {
            if (AllComponents.Count == 0)
                return;
            // Same backwards walk as Update, with the same removal of disposed entries and
            // skipping of disabled ones.
            for (int i = AllComponents.Count - 1; i >= 0; i--)
            {
                var comp = AllComponents[i];
                if (comp.IsDisposed)
                {
                    AllComponents.RemoveAt(i);
                    continue;
                }
                // 跳过禁用
                if (comp.Disable)
                    continue;
                // 刷新
                comp.Update(dt);
            }
        }
        
        #endregion
    }
}
