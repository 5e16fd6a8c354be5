/*
 * Data holder for download progress: a file path and four whole-number figures.
 */
namespace RalnoTra.Shell.Model
{
    public class DownloadingResult
    {
        public string FilePath { get; set; }

        public int FinishPercentage { get; set; }

        public int RemainingTimeInMiniutes { get; set; }

        public int DownloadedSizeInMb { get; set; }

        public int DownloadSpeedInKb { get; set; }
    }
}
