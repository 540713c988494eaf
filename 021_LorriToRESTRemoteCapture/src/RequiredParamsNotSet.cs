/*
 * Exception type that adds no members, only the three usual constructors: no arguments, a message,
 * or a message and an inner exception.
 */
using System;

namespace LorriTo.REST.RemoteCapture
{
    class RequiredParamsNotSet: Exception
    {
        public RequiredParamsNotSet()
        {
        }

        public RequiredParamsNotSet(string message)
            : base(message)
        {
        }

        public RequiredParamsNotSet(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

}
