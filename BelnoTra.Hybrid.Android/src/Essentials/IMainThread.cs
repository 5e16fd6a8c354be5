/*
 * Runs code on the UI thread, either without waiting or awaiting its result.
 */
using System;
using System.Threading.Tasks;

namespace BelnoTra.Hybrid.Essentials
{
	public interface IMainThread
	{
		void BeginInvokeOnMainThread(Action action);

		Task<T> InvokeOnMainThreadAsync<T>(Func<T> func);
	}
}
