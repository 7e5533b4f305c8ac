// Stand-in for the MvvmLight library (GalaSoft.MvvmLight.Messaging): a small working messenger that delivers each
// message to the handlers registered for its type; Unregister stops delivery to a recipient. Recipients are held
// through weak references, so a collected recipient gets nothing more.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger
    {
        private static readonly Messenger DefaultInstance = new Messenger();

        private sealed class Registration
        {
            public WeakReference Recipient;
            public Type MessageType;
            public Delegate Action;
        }

        private readonly List<Registration> _registrations = new List<Registration>();

        public static Messenger Default
        {
            get { return DefaultInstance; }
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_registrations)
            {
                _registrations.Add(new Registration
                {
                    Recipient = new WeakReference(recipient),
                    MessageType = typeof(TMessage),
                    Action = action
                });
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Registration> targets;
            lock (_registrations)
            {
                _registrations.RemoveAll(r => !r.Recipient.IsAlive);
                targets = _registrations.Where(r => r.MessageType == typeof(TMessage)).ToList();
            }
            foreach (var r in targets)
            {
                // a handler may unregister others while the message is being delivered
                bool stillRegistered;
                lock (_registrations) stillRegistered = _registrations.Contains(r);
                if (stillRegistered && r.Recipient.IsAlive)
                    ((Action<TMessage>)r.Action)(message);
            }
        }

        public void Unregister(object recipient)
        {
            lock (_registrations)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient));
        }
    }
}
