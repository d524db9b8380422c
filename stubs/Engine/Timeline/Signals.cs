// Engine stand-in for the timeline's signals: a SignalEmitter marker sends its SignalAsset, and the SignalReceiver
// on the director's object runs the reaction the scene gave for that asset.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class SignalAsset : ScriptableObject { }

    public class SignalEmitter : Marker, INotification
    {
        public SignalAsset asset;
        public PropertyName id => new PropertyName();
    }

    public class SignalReceiver : MonoBehaviour, INotificationReceiver
    {
        readonly Dictionary<SignalAsset, UnityEvent> reactions = new Dictionary<SignalAsset, UnityEvent>();
        public void AddReaction(SignalAsset asset, UnityEvent reaction) => reactions[asset] = reaction;
        public void OnNotify(Playable origin, INotification notification, object context)
        {
            if (notification is SignalEmitter emitter && emitter.asset && reactions.TryGetValue(emitter.asset, out var reaction)) reaction.Invoke();
        }
    }
}
