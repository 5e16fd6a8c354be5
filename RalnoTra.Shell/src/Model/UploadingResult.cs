/*
 * Tracks an upload batch. The caller sets the byte counts, and the megabyte and percentage values
 * are computed from them on each read.
 */
using System;
using System.Collections.Generic;

namespace RalnoTra.Shell.Model
{
    public class UploadingResult
    {
        public List<UploadingFileInfo> Files { get; private set; }

        public int NumberOfUploadedFiles { get; set; }
        public long TotalSize { get; set; }
        public long UploadedSize { get; set; }
        public int RemainingTimeInMiniutes { get; set; }
        public int UploadSpeedInKb { get; set; }

        public int TotalSizeInMb
        {
            // Divides the byte count by 1,048,576. Math.Round rounds halves to the nearest even
            // number, so 2,621,440 bytes (2.5 MB) gives 2.
            get { return (int)Math.Round(TotalSize / Math.Pow(1024, 2)); }
        }
        public int UploadedSizeInMb
        {
            get { return (int)Math.Round(UploadedSize / Math.Pow(1024, 2)); }
        }
        public int FinishPercentage
        {
            get
            {
                // The zero check avoids dividing by zero. 100d makes the arithmetic floating
                // point, so 1 byte uploaded of 3 gives 33.33, which floors to 33.
                if (TotalSize > 0)
                    return (int)Math.Floor(UploadedSize * 100d / TotalSize);
                else
                    return 0;
            }
        }

        public UploadingResult()
        {
            NumberOfUploadedFiles = 0;
            Files = new List<UploadingFileInfo>();
        }
    }

    public class UploadingFileInfo
    {
        public string Path { get; set; }
        public string UploadFolderPath { get; set; }
        public string UploadFileName { get; set; }
        public long Size { get; set; }
    }
}
