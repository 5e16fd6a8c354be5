/*
 * A picked file: its name and an open stream of its content.
 */
using System.IO;

namespace BelnoTra.Hybrid.Essentials
{
	public class FileData
	{
		public string FileName { get; set; }

		public Stream DataStream { get; set; }
	}
}
