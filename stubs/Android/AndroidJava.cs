// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaProxy).
// Calls do nothing and return defaults, except two Java classes the game calls: the
// watch-and-engage ad SDK (an ad is ready once initialised; showing it prints that it was shown
// and calls its listener, from the SDK's own thread, as a finished, rewarded view) and the local
// notification (prints its title and text).
using System;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		/// <summary>Java calls the proxy's methods by name.</summary>
		public virtual void Invoke(string methodName, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.ConvertAll(args, a => a.GetType()), null);
			// An exception thrown back to Java is logged, as Unity does.
			try { if (m != null) m.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	public class AndroidJavaObject
	{
		readonly string className;
		static AndroidJavaProxy adListener;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T Call<T>(string method, params object[] args) { return Default<T>(); }
		public void Call(string method, params object[] args) { }
		public T GetStatic<T>(string field) { return Default<T>(); }

		public T CallStatic<T>(string method, params object[] args)
		{
			object r = Static(method, args);
			return r is T t ? t : default(T);
		}
		public void CallStatic(string method, params object[] args) { Static(method, args); }

		object Static(string method, object[] args)
		{
			switch (className + "." + method)
			{
			case "com.zedo.watchandengagesdk.ZedoWatchAndEngage.initialize":
				adListener = args[1] as AndroidJavaProxy;
				adListener.Invoke("onInitialized");
				return null;
			case "com.zedo.watchandengagesdk.ZedoWatchAndEngage.isInitialized":
			case "com.zedo.watchandengagesdk.ZedoWatchAndEngage.isAdAvailable":
				return adListener != null;
			case "com.zedo.watchandengagesdk.ZedoWatchAndEngage.showAd":
				if (adListener == null) return null;
				Host.Say("ad shown: watch and engage");
				AndroidJavaProxy listener = adListener;
				Thread java = new Thread(() => { foreach (string e in new[] { "onAdOpened", "onVideoStarted", "onVideoComplete", "onRewarded", "onAdClosed" }) listener.Invoke(e); });
				java.Start();
				java.Join();
				return null;
			case "com.dalrelia.notificationlib.DalreliaNotification.startJob":
				Host.Say("notification: " + args[0] + " - " + args[1]);
				return null;
			}
			return null;
		}

		static T Default<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
