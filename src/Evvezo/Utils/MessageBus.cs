/*
 * Process-wide publish and subscribe keyed by message type. Subscribe folds a handler into the
 * multicast delegate stored for its type, Unsubscribe takes it back out, and Post runs every
 * handler of the message's type in the order they subscribed.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.Utils.MessageBus
{
    public enum MessageBusType
    {
        LoggedInFacebook
    }

    public class Message
    {
        public readonly MessageBusType type;

        public Message(MessageBusType type)
        {
            this.type = type;
        }
    }

    public class MessageBus
    {
        private static MessageBus instance;

        readonly Dictionary<MessageBusType, Action<Message>> handlers = new Dictionary<MessageBusType, Action<Message>>();

        public static MessageBus Instance
        {
            get
            {
                if (instance == null) instance = new MessageBus();
                return instance;
            }
        }

        public void Subscribe(MessageBusType type, Action<Message> handler)
        {
            handlers.TryGetValue(type, out var subscribed);
            // For a new type, TryGetValue leaves subscribed null, and null plus handler is just
            // the handler; subscribing the same handler twice makes it run twice per Post.
            handlers[type] = subscribed + handler;
        }

        public void Unsubscribe(MessageBusType type, Action<Message> handler)
        {
            // Removing the last handler leaves a null entry, which Post's null check skips.
            if (handlers.TryGetValue(type, out var subscribed)) handlers[type] = subscribed - handler;
        }

        public void Post(Message message)
        {
            if (handlers.TryGetValue(message.type, out var subscribed)) subscribed?.Invoke(message);
        }
    }
}
