// Stand-in for the analytics and push messaging service (Firebase, Firebase.Analytics,
// Firebase.Messaging). Dependencies are available; an event is printed; the host delivers push
// messages with FirebaseMessaging.Deliver.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        /// <summary>
        /// Always reports Available in this stub, unlike Firebase, which checks the device's actual
        /// dependencies and can report them missing.
        /// </summary>
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;

        public static Task<DependencyStatus> FixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string EventPostScore = "post_score";
        public const string ParameterLevel = "level";
        public const string ParameterScore = "score";
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled) { }

        public static void SetUserProperty(string name, string property) { }

        /// <summary>
        /// Only prints to the console in this stub; Firebase records the event for Analytics.
        /// </summary>
        public static void LogEvent(string name) => Console.WriteLine("[analytics] " + name);

        public static void LogEvent(string name, string parameterName, int parameterValue) =>
            Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
    }
}

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Title { get; internal set; }
        public string Body { get; internal set; }
    }

    public class FirebaseMessage
    {
        public bool NotificationOpened { get; internal set; }
        public FirebaseNotification Notification { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public class TokenReceivedEventArgs : EventArgs { }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>Host: a push message arrives while the app is open.</summary>
        public static void Deliver(string title, string body, IDictionary<string, string> data)
        {
            var message = new FirebaseMessage { Notification = new FirebaseNotification { Title = title, Body = body }, Data = data };
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = message });
        }
    }
}
