// Stand-in for the Firebase plug-in (Analytics and Messaging): analytics events go to the log; no messages arrive.
using System;
using System.Globalization;

namespace Firebase.Analytics {
	public class Parameter {
		internal readonly string name;
		internal readonly string value;

		public Parameter(string parameterName, long parameterValue) {
			name = parameterName;
			value = parameterValue.ToString(CultureInfo.InvariantCulture);
		}

		public Parameter(string parameterName, double parameterValue) {
			name = parameterName;
			value = parameterValue.ToString(CultureInfo.InvariantCulture);
		}
	}

	public static class FirebaseAnalytics {
		public const string EventTutorialBegin = "tutorial_begin";
		public const string EventTutorialComplete = "tutorial_complete";

		public static void LogEvent(string name) {
			UnityEngine.Debug.Log("Analytics: " + name);
		}

		public static void LogEvent(string name, string parameterName, string parameterValue) {
			UnityEngine.Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
		}

		public static void LogEvent(string name, string parameterName, int parameterValue) {
			UnityEngine.Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
		}

		public static void LogEvent(string name, params Parameter[] parameters) {
			string line = "Analytics: " + name;
			foreach (Parameter p in parameters) line += " " + p.name + "=" + p.value;
			UnityEngine.Debug.Log(line);
		}
	}
}

namespace Firebase.Messaging {
	/// <summary>
	/// The property has no setter in this stub, so it is always null, and the same holds for Token
	/// and Message below; in the real plug-in they carry the sender, the registration token and the
	/// message.
	/// </summary>
	public class FirebaseMessage {
		public string From { get; }
	}

	public class TokenReceivedEventArgs : EventArgs {
		public string Token { get; }
	}

	public class MessageReceivedEventArgs : EventArgs {
		public FirebaseMessage Message { get; }
	}

	// No phone, no push service: no token and no message ever arrive, so handlers are not kept.
	public static class FirebaseMessaging {
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived {
			add { }
			remove { }
		}

		public static event EventHandler<MessageReceivedEventArgs> MessageReceived {
			add { }
			remove { }
		}
	}
}
