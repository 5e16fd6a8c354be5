namespace RalnoTra.Shell.Model
{
    /// <summary>
    /// Represents the processing state of a stored VALVATRO item.
    /// </summary>
    public enum ProcessStatus
    {
        /// <summary>Item has not been processed yet (default value).</summary>
        None = 0,

        /// <summary>Item has been added but not yet picked up.</summary>
        New = 1,

        /// <summary>Item is ready for processing.</summary>
        ReadyForProcess = 2,

        /// <summary>Item is currently being processed.</summary>
        Processing = 3,

        /// <summary>Item has been fully processed.</summary>
        Finished = 4,

        /// <summary>Processing of item halted due to error.</summary>
        Error = 5,

        /// <summary>Item has been cleaned.</summary>
        Cleaned = 6,

        /// <summary>Item processing has been cancelled.</summary>
        Cancellation = 7,

        /// <summary>Item is ready for filing.</summary>
        ReadyForFiling = 8,

        /// <summary>Item is currently being filed.</summary>
        Filing = 9

    }


  

}
