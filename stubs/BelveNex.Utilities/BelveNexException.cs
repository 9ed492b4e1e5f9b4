// Stand-in for the designer maker's common exception, which carries an error code.
using System;

namespace BelveNex
{
    public class BelveNexException : Exception
    {
        public BelveNexException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
