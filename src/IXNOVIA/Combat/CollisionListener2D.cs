/*
 * 2D physics listener that classifies each contact by whether the other object has a UnitViewBase.
 * Units raise enter or exit with their UnitEntity, and anything else counts as a wall and reports
 * its tag.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 碰撞监听 2D
    /// </summary>
    public class CollisionListener2D : CollisionListener
    {
        public void OnTriggerEnter2D(Collider2D collision)
        {
            UnitViewBase target = collision.gameObject.GetComponent<UnitViewBase>();

            if (target != null)
            {
                // Trigger contacts report the point on the other collider closest to this object.
                OnCollisionUnitEnterInvoke(target.mUnitEntity, collision.ClosestPoint(this.transform.position));
            }
            else
            {
                OnCollisionWallInvoke(collision.gameObject.tag, collision.ClosestPoint(this.transform.position));
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            UnitViewBase target = collision.gameObject.GetComponent<UnitViewBase>();

            // Exits of objects without a UnitViewBase are ignored.
            if (target != null)
            {
                OnCollisionUnitExitInvoke(target.mUnitEntity);
            }
        }

        public void OnCollisionEnter2D(Collision2D collision)
        {
            UnitViewBase target = collision.gameObject.GetComponent<UnitViewBase>();

            if (target != null )
            {
                // Solid collisions report this object's position rather than a contact point, and
                // they have no exit handler.
                OnCollisionUnitEnterInvoke(target.mUnitEntity, this.transform.position);
            }
            else
            {
                OnCollisionWallInvoke(collision.gameObject.tag, this.transform.position);
            }
        }
    }
}
