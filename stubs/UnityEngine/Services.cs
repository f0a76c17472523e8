// Stand-in for the services Unity hands on to: Social (to the active platform, Google Play Games
// once activated), Unity Ads (an ad is ready and plays to the end, on a later frame), Unity IAP's
// codeless button (the billing stand-in answers unpaid; only a test's own call may make it answer
// paid) and the Android bridge (there is no phone: calls are logged and answer nothing, except
// exists of a java.io.File, answered from the disk; an accessor called without arguments, such as
// currentActivity or getPackageManager, answers an empty reference, so chains of such calls go on).
using System;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		string userName { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active?.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (Active == null) callback(false); else Active.ReportProgress(achievementID, progress, callback);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (Active == null) callback(false); else Active.ReportScore(score, board, callback);
		}
		public static void ShowAchievementsUI() { Active?.ShowAchievementsUI(); }
	}

	public class AndroidJavaObject {
		readonly string className;
		readonly object[] constructorArgs;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; constructorArgs = args; Debug.Log("Android: new " + className + "(" + string.Join(", ", args) + ")"); }
		AndroidJavaObject(string reference, bool empty) { className = reference; }
		public void Call(string methodName, params object[] args) { answer<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return answer<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return answer<T>(fieldName, new object[0]); }
		public T CallStatic<T>(string methodName, params object[] args) { return answer<T>(methodName, args); }

		T answer<T>(string member, object[] args) {
			Debug.Log("Android: " + className + "." + member + "(" + string.Join(", ", args) + ")");
			if (className == "java.io.File" && member == "exists") return (T)(object)System.IO.File.Exists((string)constructorArgs[0]);
			if (typeof(T) == typeof(AndroidJavaObject) && args.Length == 0) return (T)(object)new AndroidJavaObject(className + "." + member, true);
			return default(T);
		}
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool IsReady(string placementId) { return true; }
		public static void Show(string placementId, ShowOptions showOptions) {
			Debug.Log("Ad shown: " + placementId);
			Engine.Later(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}

namespace UnityEngine.Purchasing {
	// the codeless IAP button: the scene wires the row's buy button to PurchaseProduct and
	// onPurchaseComplete to the row's handler
	public class IAPButton : Behaviour {
		internal static bool storeAnswersPaid;
		static IAPButton() { Engine.Reset += () => storeAnswersPaid = false; }
		public string productId;
		public UnityEvent onPurchaseComplete = new UnityEvent();
		public UnityEvent onPurchaseFailed = new UnityEvent();

		public void PurchaseProduct() {
			Debug.Log("Purchase " + productId + ": " + (storeAnswersPaid ? "paid" : "not paid"));
			Engine.Later(() => (storeAnswersPaid ? onPurchaseComplete : onPurchaseFailed).Invoke());
		}
	}
}
