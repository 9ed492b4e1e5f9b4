// Stand-in for the designer maker's Win32 helpers: the error of a failed Win32 call.
namespace BelveNex.Utilities.WinApi.Exception
{
    public class WinApiException : BelveNexException
    {
        public WinApiException(int code, string message) : base(code, message)
        {
        }
    }
}
