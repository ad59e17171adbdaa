/*
 * 3D counterpart of the 2D listener. The required Rigidbody and BoxCollider let Unity deliver
 * trigger and collision messages, and each contact is classed as a unit or a wall by looking for a
 * UnitViewBase on the other object. Only one listener is allowed per object.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 碰撞监听 3D
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(BoxCollider))]
    [DisallowMultipleComponent]
    [AddComponentMenu("Engine/CollisionListener3D")]
    public class CollisionListener3D : CollisionListener
    {
        public void OnTriggerEnter(Collider collision)
        {
            Debug.Log("碰撞");
            UnitViewBase target = collision.gameObject.GetComponent<UnitViewBase>();

            if (target != null )
            {
                // Trigger hits report the point on the other collider closest to this object's
                // position.
                OnCollisionUnitEnterInvoke(target.mUnitEntity, collision.ClosestPoint(this.transform.position));
            }
            else
            {
                OnCollisionWallInvoke(collision.gameObject.tag, collision.ClosestPoint(this.transform.position));
            }
        }

        public void OnTriggerExit(Collider collision)
        {
            UnitViewBase target = collision.gameObject.GetComponent<UnitViewBase>();

            if (target != null)
            {
                // Objects without a UnitViewBase raise nothing when they leave.
                OnCollisionUnitExitInvoke(target.mUnitEntity);
            }
        }

        public void OnCollisionEnter(Collision collision)
        {
            Debug.Log("碰撞");
            UnitViewBase target = collision.gameObject.GetComponent<UnitViewBase>();

            if (target != null)
            {
                // Non-trigger collisions report this object's position, and they have no exit
                // counterpart.
                OnCollisionUnitEnterInvoke(target.mUnitEntity, this.transform.position);
            }
            else
            {
                OnCollisionWallInvoke(collision.gameObject.tag, this.transform.position);
            }
        }
    }
}
