// Stand-in for Android's Android.OS (Mono.Android): one main looper, run by the host on its main thread.
using System;
using System.Collections.Concurrent;

namespace Android.OS
{
	public class Bundle
	{
	}

	public sealed class Looper
	{
		[ThreadStatic]
		private static Looper current;

		private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

		public static Looper MainLooper { get; private set; }

		public static Looper MyLooper() => current;

		public static void PrepareMainLooper()
		{
			MainLooper = current = new Looper();
		}

		/// <summary>Runs the current thread's queue until Quit; a failing message is printed, as a crash report would be.</summary>
		public static void Loop()
		{
			foreach (var action in current.queue.GetConsumingEnumerable())
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					Console.WriteLine($"E/AndroidRuntime: {ex}");
				}
			}
		}

		public void Quit() => queue.CompleteAdding();

		internal bool Post(Action action)
		{
			try
			{
				queue.Add(action);
				return true;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}
	}

	public class Handler
	{
		private readonly Looper looper;

		public Handler(Looper looper)
		{
			this.looper = looper;
		}

		public bool Post(Action action) => looper.Post(action);
	}
}
