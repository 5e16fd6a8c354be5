namespace BelnoTra.Hybrid.Enums
{
	public static class Constants
	{
		public const string ENVIRONMENT_KEY = "EnvironmentName";

		/// <summary>Empty until the page sets the LocalDataPath setting.</summary>
		public static string LOCAL_DATA_PATH = "";

		public static string WORKING_LOCAL_DATA_PATH = "";

		public static string TEMP_LOCAL_DATA_PATH = "";
	}
}
