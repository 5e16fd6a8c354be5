/*
 * Serves as the Android application object. It keeps itself in a static, so other code can reach
 * it and the current activity, and at startup it creates the working and temp folders and stores
 * their paths in Constants.
 */
using System;
using System.IO;
using Android.App;
using Android.Runtime;
using BelnoTra.Hybrid.Enums;

namespace BelnoTra.Hybrid.Android
{
	public class BaseApp : Application
	{
		private static BaseApp instance;

		public BaseApp(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			// Set when Android constructs the app; GetInstance answers null before that.
			instance = this;
		}

		public Activity CurrentActivity { get; private set; }

		public static BaseApp GetInstance()
		{
			return instance;
		}

		public void SetCurrentActivity(Activity activity)
		{
			// CurrentActivity changes only through this method.
			CurrentActivity = activity;
		}

		public override void OnCreate()
		{
			base.OnCreate();
			// The working folder lives under persistent files, and the temp folder under the cache
			// directory, which Android may clear.
			Constants.WORKING_LOCAL_DATA_PATH = Directory.CreateDirectory(Path.Combine(FilesDir.AbsolutePath, "working")).FullName;
			Constants.TEMP_LOCAL_DATA_PATH = Directory.CreateDirectory(Path.Combine(CacheDir.AbsolutePath, "temp")).FullName;
		}
	}
}
