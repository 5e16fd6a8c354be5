/*
 * Kinds of file a picker may accept; AndroidFilePicker maps each kind to MIME types.
 */
namespace BelnoTra.Hybrid.Enums
{
	public enum FileTypes
	{
		All = 0,
		Image = 1,
		Doc = 2
	}
}
