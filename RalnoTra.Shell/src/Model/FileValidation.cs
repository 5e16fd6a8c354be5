/*
 * Holds an integer file size limit and an image-only flag.
 */
namespace RalnoTra.Shell.Model
{
   public class FileValidation
    {
        public int MaxFileSize { get; set; }

        public bool OnlyImage { get; set; }
    }
}
