using System;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace BelnoTra.Hybrid.Android
{
	public class BaseActivity : Activity
	{
		/// <summary>Raised with each result of an activity started for a result.</summary>
		public event Action<int, Result, Intent> ActivityResult;

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			ActivityResult?.Invoke(requestCode, resultCode, data);
		}
	}
}
