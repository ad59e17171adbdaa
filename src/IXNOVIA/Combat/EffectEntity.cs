/*
 * Wraps one spawned effect: InitEffect instantiates the configured prefab, parents it to a unit
 * view point or the battle root, positions it and hands off to its EffectBase, then optionally
 * schedules removal. Remove destroys the entity, and OnDestroy destroys the effect's GameObject
 * along with it.
 */
using System;
using UnityEngine;
namespace IXNOVIA.Combat
{
    public class EffectEntity : Entity
    {
        public EffectBase mEffectObj;
        public void InitEffect(EffectConfig effectConfig, UnitEntity creatorUnit, UnitEntity targetUnit, Vector3 position)
        {
            GameObject effectGameObject = null;
            try
            {
                effectGameObject = UnityEngine.Object.Instantiate(effectConfig.EffectRes);
                GameObject effectRoot;
                if (effectConfig.IsAttachUnit)
                {
                    // Attached effects need a target unit; a null one raises an exception that the
                    // catch block logs.
                    effectRoot = targetUnit.mUnitViewComponent.GetPointGameObject(effectConfig.ViewPointType);
                }
                else
                {
                    effectRoot = BattleContext.Instance.mBattleRoot;
                }

                effectGameObject.transform.SetParent(effectRoot.transform);
                if (!effectConfig.IsAttachUnit)
                {
                    // The logical y is replaced by the layer order value before conversion, and
                    // this changed copy is what the EffectBase receives.
                    position.y = (int)effectConfig.LayerOrder;
                    effectGameObject.transform.position = GameFunction.ConvertLogicToViewPosition(position);
                }
                else
                {
                    // Attached effects sit at the point's origin, one unit toward negative z.
                    effectGameObject.transform.localPosition = new Vector3(0, 0, -1);
                }
                mEffectObj = effectGameObject.GetComponent<EffectBase>();
                mEffectObj.InitEffect(effectConfig, creatorUnit, targetUnit, position);
            }
            catch (System.Exception e)
            {
                Debug.LogError("特效配置错误，检查特效配置" + e.StackTrace);
                // Without an EffectBase nothing would destroy the copy later.
                if (mEffectObj == null && effectGameObject != null)
                {
                    GameObject.Destroy(effectGameObject);
                }
            }

            // Scheduled even when setup failed, so the entity is still removed after the delay.
            if (effectConfig.IsAutoDestory)
            {
                StartSchedulerOnce(() => { Remove(); }, effectConfig.AutoDestoryTime);
            }
        }
        public void Remove()
        {
            Entity.Destroy(this);
        }
        public override void OnDestroy()
        {
            if (mEffectObj != null)
            {
                GameObject.Destroy(mEffectObj.gameObject);
            }
            base.OnDestroy();
        }
    }
}
