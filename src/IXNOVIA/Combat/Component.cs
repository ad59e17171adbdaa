/*
 * Base for entity components: holds the owning Entity, the data passed to Setup, an Enable switch
 * and a disposed flag, with empty Update and OnDestroy hooks for subclasses to override.
 */
using System;

namespace IXNOVIA.Combat
{
    public class Component : IDisposable
    {
        public Entity Entity { get; set; }

        protected object InitData;
        public bool IsDisposed { get; private set; } = false;
        public virtual bool Enable { get; set; } = true;
        public bool Disable => !Enable;
        public virtual void Setup(object initData = null)
        {
            // Overrides that skip base.Setup leave InitData null; UnitViewComponent reads its view
            // from this field.
            this.InitData = initData;
        }
        public virtual void Update(float dt)
        {
        }
        public virtual void OnDestroy()
        {
        }
        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
