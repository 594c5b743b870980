// Stand-in for the phone's platform: main-thread work runs where it is asked for, one piece at a
// time, and a timer drives the animations.
using System;
using System.Reflection;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static void Init()
		{
			Device.PlatformServices = DispatchProxy.Create<IPlatformServices, PlatformServices>();
			DependencyService.RegisterSingleton(DispatchProxy.Create<ISystemResourcesProvider, PlatformServices>());
		}
	}

	public class PlatformServices : DispatchProxy
	{
		protected override object Invoke(MethodInfo method, object[] args)
		{
			switch (method.Name)
			{
				case "get_IsInvokeRequired":
					return true;
				case "BeginInvokeOnMainThread":
					// Runs the action at once on the calling thread under a lock, where
					// Xamarin.Forms queues it on the UI thread.
					lock (this)
						((Action)args[0])();
					return null;
				case "CreateTicker":
					return new TimerTicker();
				case "GetAssemblies":
					return new Assembly[0];
				case "GetSystemResources":
					return new ResourceDictionary();
			}
			return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
		}

		class TimerTicker : Ticker
		{
			Timer _timer;

			protected override void EnableTimer()
			{
				_timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 0, 16);
			}

			protected override void DisableTimer()
			{
				_timer.Dispose();
			}
		}
	}
}
