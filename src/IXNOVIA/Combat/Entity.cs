/*
 * Runs the combat entity tree. CreateWithParent builds an entity, links it under its parent,
 * registers it by exact type with the master, gives any non-master entity an UpdateComponent, and
 * then calls Awake with the init data. Each entity owns components and a table of timers that
 * advance only when its Update(dt) is called, and WaitAsync builds on those timers. Destroy tears
 * an entity down together with its whole subtree; afterwards IsDisposed is true and its timers are
 * gone. Timer ids come from one static counter shared by all entities.
 */
using System;
using System.Collections.Generic;
using ET;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 实体基类：父子关系、组件、定时器
    /// 定时器由实体自己的Update(dt)推进，所以跟随战斗时间缩放和暂停
    /// </summary>
    public abstract class Entity
    {
        /// <summary>
        /// Shared by every entity's StartScheduler and pre-incremented, so the first timer id is 2.
        /// </summary>
        private static long UniqueID = 1;

        public static MasterEntity Master => MasterEntity.Instance;
        public Entity Parent { get; private set; }
        public List<Entity> Children { get; } = new List<Entity>();
        public bool IsDisposed { get; private set; }
        protected object InitData { get; set; }

        /// <summary>
        /// Set at the start of Destroy, so a second Destroy on the same entity returns at once, and
        /// the child loop skips an entity already being destroyed.
        /// </summary>
        private bool mIsDestroying;
        private List<Component> mComponents = new List<Component>();
        private Dictionary<long, SchedulerItem> mSchedulerList = new Dictionary<long, SchedulerItem>();

        /// <summary>
        /// mTime accumulates dt until it reaches mIntervalTime; mLoopTimes counts the remaining
        /// repeats.
        /// </summary>
        class SchedulerItem
        {
            public float mIntervalTime;
            public float mTime;
            public int mLoopTimes;
            public Action mAction;
        }

        protected Entity()
        {
        }

        #region 生命周期

        public virtual void Awake(object initData = null)
        {
        }

        /// <summary>
        /// 推进本实体的定时器（-1一直循环; 0执行一次; n执行n+1次）
        /// </summary>
        public virtual void Update(float dt)
        {
            if (mSchedulerList.Count == 0)
            {
                return;
            }
            // Iterates a copy so callbacks may start or remove timers; timers started during the
            // pass first tick on the next Update.
            foreach (var kv in new List<KeyValuePair<long, SchedulerItem>>(mSchedulerList))
            {
                // A timer removed by an earlier callback of this pass is skipped.
                if (IsDisposed || !mSchedulerList.ContainsKey(kv.Key))
                {
                    continue;
                }
                var item = kv.Value;
                // Time past the interval is dropped. With interval 1 and dt 0.7, the second tick
                // reaches 1.4, fires and restarts at 0, not 0.4.
                item.mTime += dt;
                if (item.mTime < item.mIntervalTime)
                {
                    continue;
                }
                // Example with loopTimes 2: the first fire takes it to 1, the second to 0, and the
                // third fire removes it, three calls in all. A value of -1 is never decremented.
                if (item.mLoopTimes == 0)
                {
                    mSchedulerList.Remove(kv.Key);
                }
                else
                {
                    if (item.mLoopTimes > 0)
                    {
                        item.mLoopTimes -= 1;
                    }
                    item.mTime = 0;
                }
                // The timer is removed or reset before its callback runs, so the callback may
                // restart or remove it. An exception is logged, and the remaining timers still
                // run.
                try
                {
                    item.mAction?.Invoke();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("Entity.Update:" + e);
                }
            }
        }

        public virtual void OnDestroy()
        {
        }

        #endregion

        #region 创建与销毁

        public static T CreateWithParent<T>(Entity parent, object initData = null) where T : Entity
        {
            return CreateWithParent(typeof(T), parent, initData) as T;
        }

        public static Entity CreateWithParent(Type type, Entity parent, object initData = null)
        {
            // The true argument allows the non-public constructors of entity types to be used.
            var entity = (Entity)Activator.CreateInstance(type, true);
            entity.Parent = parent;
            parent?.Children.Add(entity);
            var master = Master;
            if (master != null)
            {
                // Entities are listed under their exact runtime type, not under base types; with
                // no master, nothing is registered.
                if (!master.Entities.TryGetValue(type, out var list))
                {
                    master.Entities[type] = list = new List<Entity>();
                }
                list.Add(entity);
            }
            // Every entity but the master is ticked through the component loop of the master.
            if (!(entity is MasterEntity))
            {
                // Added before InitData is set and Awake runs, so Awake already finds the
                // component.
                entity.AddComponent<UpdateComponent>();
            }
            entity.InitData = initData;
            entity.Awake(initData);
            return entity;
        }

        /// <summary>
        /// 顺序：自身OnDestroy → 子实体 → 组件 → 脱离父实体 → 标记销毁
        /// </summary>
        public static void Destroy(Entity entity)
        {
            if (entity == null || entity.IsDisposed || entity.mIsDestroying)
            {
                return;
            }
            entity.mIsDestroying = true;
            try
            {
                // Logged rather than rethrown, so the rest of the teardown still runs.
                entity.OnDestroy();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Entity.OnDestroy:" + e);
            }
            // Repeats while teardown callbacks add new children; children already being destroyed
            // remove themselves.
            List<Entity> children;
            while ((children = entity.Children.FindAll(c => !c.mIsDestroying)).Count > 0)
            {
                children.ForEach(Destroy);
            }
            // Iterates a copy in case a component's teardown changes the list; each component gets
            // OnDestroy and then Dispose.
            foreach (var component in entity.mComponents.ToArray())
            {
                component.OnDestroy();
                component.Dispose();
            }
            entity.mComponents.Clear();
            // Unlinked only after the children are gone, so a child's teardown still sees its
            // parent.
            entity.Parent?.Children.Remove(entity);
            if (Master != null && Master.Entities.TryGetValue(entity.GetType(), out var list))
            {
                list.Remove(entity);
            }
            // Pending timers and WaitAsync calls of a destroyed entity never fire.
            entity.mSchedulerList.Clear();
            entity.IsDisposed = true;
        }

        public static bool IsVaild(Entity entity)
        {
            // False for null and for anything Destroy has finished; still true during OnDestroy,
            // since IsDisposed is set last.
            return entity != null && !entity.IsDisposed;
        }

        #endregion

        #region 组件

        public T AddComponent<T>(object initData = null) where T : Component, new()
        {
            return AddComponent(typeof(T), initData) as T;
        }

        public Component AddComponent(Type type, object initData = null)
        {
            // Needs a public parameterless constructor; several components of one type can be
            // added.
            var component = (Component)Activator.CreateInstance(type);
            component.Entity = this;
            mComponents.Add(component);
            Master?.AllComponents.Add(component);
            // Setup runs after Entity is set and the component is listed, so it can reach its
            // entity.
            component.Setup(initData);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            // Returns the first component assignable to T, so a base type also matches a subclass;
            // null when there is none.
            return mComponents.Find(c => c is T) as T;
        }

        #endregion

        #region 定时器

        /// <summary>
        /// loopTimes follows the Update rule: -1 repeats forever, 0 fires once, and n gives n+1
        /// calls. The returned id is what RemoveScheduler takes.
        /// </summary>
        protected long StartScheduler(Action callback, float intervalTime, int loopTimes = -1)
        {
            mSchedulerList.Add(++UniqueID, new SchedulerItem { mIntervalTime = intervalTime, mLoopTimes = loopTimes, mAction = callback });
            return UniqueID;
        }

        protected long StartSchedulerOnce(Action callback, float intervalTime)
        {
            return StartScheduler(callback, intervalTime, 0);
        }

        protected void RemoveScheduler(long schedulerId)
        {
            // Removing an unknown or finished id does nothing.
            mSchedulerList.Remove(schedulerId);
        }

        /// <summary>
        /// 等待实体时间（战斗时间）
        /// </summary>
        protected async ETTask WaitAsync(float seconds)
        {
            // Completes on this entity's timer, so it follows the dt passed to Update; with 0
            // seconds it completes on the next Update.
            var tcs = new ETTaskCompletionSource<bool>();
            StartSchedulerOnce(() => tcs.SetResult(true), seconds);
            await tcs.Task;
        }

        #endregion
    }
}
