// Stand-in for the MvvmLight library (GalaSoft.MvvmLight.Messaging): a small working messenger that delivers
// messages to the handlers registered for the message type (and token, where one is given).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);
        void Register<TMessage>(object recipient, object token, Action<TMessage> action);
        void Send<TMessage>(TMessage message);
        void Send<TMessage>(TMessage message, object token);
        void Unregister(object recipient);
        void Unregister<TMessage>(object recipient);
        void Unregister<TMessage>(object recipient, Action<TMessage> action);
    }

    public class Messenger : IMessenger
    {
        private static readonly object CreationLock = new object();
        private static IMessenger _default;

        private sealed class Registration
        {
            public WeakReference Recipient;
            public Type MessageType;
            public object Token;
            public Delegate Action;
        }

        private readonly List<Registration> _registrations = new List<Registration>();

        public static IMessenger Default
        {
            get
            {
                if (_default == null)
                {
                    lock (CreationLock)
                    {
                        if (_default == null)
                            _default = new Messenger();
                    }
                }
                return _default;
            }
        }

        public static void OverrideDefault(IMessenger newMessenger)
        {
            _default = newMessenger;
        }

        public static void Reset()
        {
            _default = null;
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            Register(recipient, null, action);
        }

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_registrations)
            {
                _registrations.Add(new Registration
                {
                    Recipient = new WeakReference(recipient),
                    MessageType = typeof(TMessage),
                    Token = token,
                    Action = action
                });
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            Send(message, null);
        }

        public void Send<TMessage>(TMessage message, object token)
        {
            List<Registration> targets;
            lock (_registrations)
            {
                _registrations.RemoveAll(r => r.Recipient.Target == null);
                targets = _registrations.Where(r => r.MessageType == typeof(TMessage) && Equals(r.Token, token)).ToList();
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

        public void Unregister<TMessage>(object recipient)
        {
            lock (_registrations)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient) && r.MessageType == typeof(TMessage));
        }

        public void Unregister<TMessage>(object recipient, object token)
        {
            lock (_registrations)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient) && r.MessageType == typeof(TMessage) && Equals(r.Token, token));
        }

        public void Unregister<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient) && r.MessageType == typeof(TMessage) && Equals(r.Action, action));
        }
    }

    // A message that carries a notification string (MessageBase stand-in with a sender).
    public class MessageBase
    {
        public MessageBase() { }
        public MessageBase(object sender) { Sender = sender; }
        public object Sender { get; protected set; }
    }

    public class GenericMessage<T> : MessageBase
    {
        public GenericMessage(T content) { Content = content; }
        public GenericMessage(object sender, T content) : base(sender) { Content = content; }
        public T Content { get; protected set; }
    }

    public class NotificationMessage : MessageBase
    {
        public NotificationMessage(string notification) { Notification = notification; }
        public NotificationMessage(object sender, string notification) : base(sender) { Notification = notification; }
        public string Notification { get; private set; }
    }

    public class NotificationMessage<T> : GenericMessage<T>
    {
        public NotificationMessage(T content, string notification) : base(content) { Notification = notification; }
        public NotificationMessage(object sender, T content, string notification) : base(sender, content) { Notification = notification; }
        public string Notification { get; private set; }
    }
}
