// Stand-in for the Firebase Cloud Messaging Unity SDK: topics are logged, the host delivers messages (own code).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Title { get; set; }
        public string Body { get; set; }
    }

    public class FirebaseMessage
    {
        // Null when the message carries no notification block.
        public FirebaseNotification Notification { get; set; }
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
    }

    public class TokenReceivedEventArgs : EventArgs
    {
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; }
    }

    public static class FirebaseMessaging
    {
        // The device's registration token is already known, so a new handler receives it at once.
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                value?.Invoke(null, new TokenReceivedEventArgs());
            }
            remove
            {
            }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static Task Subscribe(string topic)
        {
            Debug.Log("Subscribed to " + topic);
            return Task.CompletedTask;
        }

        // Host only: a push message arrives.
        public static void Deliver(FirebaseMessage message)
        {
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }
    }
}
