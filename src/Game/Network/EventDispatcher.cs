/*
 * Declares listener callback signatures for base events, integer values and generic typed events.
 */
namespace Game.Network
{
    public delegate void EventListenerDelegate(BaseEvent evt);
    public delegate void EventListenerIntDelegate(int v);
}

namespace Game.Network
{
    public delegate void EventListner<TEvent>(TEvent event_);
}
