/*
 * A concrete EffectBase with no added behavior.
 */
namespace IXNOVIA.Combat
{
    public class EffectNormal : EffectBase
    {

    }
}
