// A stand-in for the Unity engine, which can't be had here: the GUI event being handled. A driver
// calls OnGUI once a frame, for the repaint, which is what the current event says unless it sets
// another.
namespace UnityEngine
{
    public enum EventType
    {
        Layout,
        Repaint
    }

    public class Event
    {
        private static Event currentEvent = new Event();

        public static Event current
        {
            get { return currentEvent; }
            set { currentEvent = value; }
        }

        private EventType eventType = EventType.Repaint;

        public EventType type
        {
            get { return eventType; }
            set { eventType = value; }
        }
    }
}
