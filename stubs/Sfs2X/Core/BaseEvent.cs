// Replacement for the SmartFoxServer 2X client's Sfs2X.Core.BaseEvent: an event type and its parameters (a non-generic dictionary, as the handlers read it).
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; private set; }
        public IDictionary Params { get; private set; }

        public BaseEvent(string type, IDictionary args)
        {
            Type = type;
            Params = args;
        }
    }
}
