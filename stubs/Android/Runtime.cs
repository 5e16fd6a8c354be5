// Stand-in for Android's Android, Android.Runtime, Android.Util, Android.Graphics, Android.Provider and
// Java.IO (Mono.Android), which can't be had off a device: only the members the app and its framework call.
using System;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string Camera = "android.permission.CAMERA";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		/// <summary>The app's Resource ids are fixed here: nothing to update.</summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	public static class Log
	{
		public static int Info(string tag, string msg)
		{
			Console.WriteLine($"I/{tag}: {msg}");
			return 0;
		}
	}
}

namespace Android.Graphics
{
	public class Bitmap
	{
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
	}
}

namespace Java.IO
{
	public class File
	{
		public File(string path)
		{
			AbsolutePath = System.IO.Path.GetFullPath(path);
		}

		public string AbsolutePath { get; }
	}
}
