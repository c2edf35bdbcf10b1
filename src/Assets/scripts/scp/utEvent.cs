/*
 * Global event registry keyed by name that holds at most one listener per name.
 */
using System.Collections.Generic;

public class utEvent
{
    public delegate void eventListener();
    private static Dictionary<string, eventListener> eventDispatcher = new Dictionary<string, eventListener>();

    public static void dispatchEvent(string eventName) {
        // Names with no listener are ignored.
        if(eventDispatcher.ContainsKey(eventName)) {
            eventDispatcher[eventName]();
        }
    }

    public static void attachEvent(string eventName, eventListener listener) {
        // Assignment replaces any earlier listener for the name instead of adding to it.
        eventDispatcher[eventName] = listener;
    }

    public static void removeListener(string eventName) {
        eventDispatcher.Remove(eventName);
    }

    public static void clearEvents() {
        eventDispatcher.Clear();
    }
}
