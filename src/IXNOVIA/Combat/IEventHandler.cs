/*
 * Declares one callback that receives an event type string and its trigger data.
 */
namespace IXNOVIA.Combat
{
    public interface IEventHandler
    {
        void EventHandler(string eventType, TriggerDataBase triggerData);
    }
}
