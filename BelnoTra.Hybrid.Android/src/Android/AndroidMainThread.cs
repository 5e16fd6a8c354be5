/*
 * Runs work on Android's main looper. BeginInvokeOnMainThread posts without waiting.
 * InvokeOnMainThreadAsync runs the function at once when already on the main thread; otherwise it
 * posts it and completes a task with its result or exception.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using BelnoTra.Hybrid.Essentials;

namespace BelnoTra.Hybrid.Android
{
	public class AndroidMainThread : IMainThread
	{
		public void BeginInvokeOnMainThread(Action action)
		{
			new Handler(Looper.MainLooper).Post(action);
		}

		public Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
		{
			if (Looper.MyLooper() == Looper.MainLooper)
			{
				return Task.FromResult(func());
			}
			var completion = new TaskCompletionSource<T>();
			BeginInvokeOnMainThread(() =>
			{
				try
				{
					completion.SetResult(func());
				}
				catch (Exception ex)
				{
					completion.SetException(ex);
				}
			});
			return completion.Task;
		}
	}
}
