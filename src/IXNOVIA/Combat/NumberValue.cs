/*
 * Plain data holders for combat config: a number given either as a constant or as a built-in
 * formula with parameters, fixed layer name strings, an attribute type paired with an integer
 * value, and an abstract base adding only an Enable flag.
 */
using System.Collections.Generic;

namespace IXNOVIA.Combat
{
    public class NumberValue
    {
        public NumberValueType NumberValueType;
        public float ConstantNumber;
        public BuiltInFormulaType BuiltInFormulaType;
        public List<float> FormulaParameterList = new List<float>();
    }

    public class LayerType
    {
        public static string LayerUnitSelf = "LayerUnitSelf";//单位自己
        public static string LayerUnitEnemy = "LayerUnitEnemy";//单位敌人
        public static string LayerWall = "LayerWall";
        public static string LayerFence = "LayerFence";
        public static string LayerBullet = "LayerBullet";
    }

    [System.Serializable]
    public class AttributeValue
    {
        public AttributeType AttributeType;
        public int Value;
    }

    public abstract class ToggleClass
    {
        public bool Enable;
    }
}
