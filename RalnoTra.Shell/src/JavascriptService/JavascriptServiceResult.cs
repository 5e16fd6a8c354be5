/*
 * Envelope returned to the script side: IsSuccess with either Data or ErrorMessage, plus refreshed
 * tokens when they are set; the parameter class wraps incoming data in the same way.
 */
namespace RalnoTra.Shell.JavascriptService
{
    public class JavascriptServiceResult<T>
    {
        public bool IsSuccess { get; set; }
        public T Data { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string NewAccessToken { get; set; }
        public string NewRefreshToken { get; set; }
    }

    public class JavascriptServiceParameter<T>
    {
        public T Data { get; set; }
    }
}
