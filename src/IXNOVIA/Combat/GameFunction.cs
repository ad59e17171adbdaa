/*
 * Shared combat helpers: team flag conversion, edge-to-edge distances on the XZ plane, and
 * resolution of positions and facing angles from finder configs. GetPosition and
 * GetDirectionRotation both rely on GetUnitWithSkillRelease to pick the releasing or the attacked
 * unit, and both fall back to the input point when no unit results. The logic and view position
 * converters return their input unchanged.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class GameFunction
    {
        /// <summary>
        /// From the EnemyTeam side, self and enemy swap meaning; a group with both bits stays as it
        /// is, since swapping both gives the same two teams.
        /// </summary>
        public static GroupType ConverGroup(GroupType unitGroup, GroupType affectGroup)
        {
            // 如果unitGroup是EnemyTeam
            if (unitGroup == GroupType.EnemyTeam && (affectGroup & (GroupType.SelfTeam | GroupType.EnemyTeam)) != (GroupType.SelfTeam | GroupType.EnemyTeam))
            {
                // 如果affectGroup包含EnemyTeam，则将EnemyTeam替换为SelfTeam
                if ((affectGroup & GroupType.EnemyTeam) != 0)
                {
                    // Example: a unit on EnemyTeam with affectGroup EnemyTeam gets SelfTeam back;
                    // any other flags in affectGroup are left as they are.
                    affectGroup &= ~GroupType.EnemyTeam; // 清除EnemyTeam位
                    affectGroup |= GroupType.SelfTeam;   // 设置SelfTeam位
                }
                // 如果affectGroup包含SelfTeam，则将SelfTeam替换为EnemyTeam
                else if ((affectGroup & GroupType.SelfTeam) != 0)
                {
                    affectGroup &= ~GroupType.SelfTeam;   // 清除SelfTeam位
                    affectGroup |= GroupType.EnemyTeam;   // 设置EnemyTeam位
                }
            }
            
            // For any unitGroup other than EnemyTeam, affectGroup is returned unchanged.
            return affectGroup;
        }

        public static float UnitDistance(UnitEntity unitEntity, UnitEntity unitEntity2)
        {
            // A missing unit gives float.MaxValue, farther than any finite range.
            if(unitEntity == null || unitEntity2 == null)
                return float.MaxValue;
            // Gap between the two units' edges: center distance minus both radii. Example: centers
            // 5 apart with radii 1 and 0.5 give 3.5; overlapping units give a negative value,
            // which is not clamped here.
            var distance = MathHelper.Vector3DistanceXZ(unitEntity.mPosition, unitEntity2.mPosition) - (unitEntity.mUnitViewComponent.GetRaduis() + unitEntity2.mUnitViewComponent.GetRaduis());
            return distance;
        }

        public static float DistancePointToUnitBorder(Vector3 position,  UnitEntity unitEntity2)
        {
            if(unitEntity2 == null)
                return float.MaxValue;

            var distance = MathHelper.Vector3DistanceXZ(position, unitEntity2.mPosition);
            distance -= unitEntity2.mUnitViewComponent.GetRaduis();
            // Unlike UnitDistance, a point inside the unit's radius gives 0 rather than a negative
            // gap.
            if(distance < 0)
                distance = 0f;
            return distance;
        }

        public static Vector3 ConvertLogicToViewPosition(Vector3 position)
        {
            return position;
        }

        public static Vector3 ConvertViewToLogicPosition(Vector3 position)
        {
            return position;
        }

        public static UnitEntity GetUnitWithSkillRelease(UnitFinder unitFinder, UnitEntity attackUnit, UnitEntity attackedUnit)
        {
            // Only the SkillRelease reason yields a unit; the switch below then has that single
            // case.
            if (unitFinder.mReason != ActionExcutionReason.SkillRelease)
                return null;

            switch (unitFinder.mReason)
            {
                case ActionExcutionReason.SkillRelease:
                    if (attackedUnit != null &&
                        unitFinder.mSkillReleaseSelectUnitType == SkillReleaseSelectUnitType.AttackedUnit)
                    {
                        // Falls back to the attacking unit when the attacked unit is missing, even
                        // if AttackedUnit was selected.
                        return attackedUnit;
                    }
                
                    return attackUnit;
            }

            return null;
        }
        
        public static Vector3 GetPosition(PositionFinder positionFinder, UnitEntity attackUnit, UnitEntity attackedUnit, Vector3 inputPos)
        {
            switch (positionFinder.mPositionFinderType)
            {
                case PositionFinderType.Custom:
                    return positionFinder.mCustomPosition;
                case PositionFinderType.UnitPosition:
                    UnitEntity unitEntity =
                        GetUnitWithSkillRelease(positionFinder.mUnitFinder, attackUnit, attackedUnit);
                    if (unitEntity == null)
                        return inputPos;

                    return unitEntity.mPosition;
                case PositionFinderType.Input:
                default:
                    return inputPos;
            }
        }
        
        public static float GetDirectionRotation(DirectionFinder directionFinder, UnitEntity attackUnit, UnitEntity targetUnit, Vector3 point)
        {
            float rot = 0;
            switch (directionFinder.mDirectionType)
            {
                case DirectionType.InputDirection:
                    //如果point和attackUnit.mPosition是同一个点
                    if (MathHelper.IsVectorEqual(point, attackUnit.mPosition))
                    {
                        // A point on the attacker gives a zero direction vector, so the unit's
                        // current rotation is used instead.
                        rot = attackUnit.mUnitViewComponent.GetRotation();
                    }
                    else
                    {
                        rot = MathHelper.GetRotationByDirection(point - attackUnit.mPosition);
                    }
                    break;
                case DirectionType.UnitDirection:
                    // Without a unit it falls back to the input, as GetPosition does.
                    UnitEntity directionUnit = GetUnitWithSkillRelease(directionFinder.mUnitFinder, attackUnit, targetUnit);
                    if (directionUnit == null)
                        goto case DirectionType.InputDirection;
                    rot = directionUnit.mUnitViewComponent.GetRotation();
                    break;
                case DirectionType.TwoDotDirection:
                    // Each end is resolved through GetPosition, so an end with no unit falls back
                    // to the input point; the direction runs from start to end.
                    rot = MathHelper.GetRotationByDirection( GetPosition(directionFinder.mPositionFinderEnd, attackUnit, targetUnit, point) - GetPosition(directionFinder.mPositionFinderStart, attackUnit, targetUnit, point));
                    break;
            }

            // The offset is added for every direction type, including the fallback paths.
            rot = rot + directionFinder.mAngelOffset;
            return rot;
        }
    }
}
