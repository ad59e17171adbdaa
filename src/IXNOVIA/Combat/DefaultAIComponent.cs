/*
 * An AIComponent that adds no behavior of its own.
 */
namespace IXNOVIA.Combat
{


    public class DefaultAIComponent : AIComponent
    {
    }
}
