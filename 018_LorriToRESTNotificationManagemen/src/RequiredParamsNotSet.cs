/*
 * Exception type carrying an optional message and inner exception through its three base-passing
 * constructors.
 */
using System;

namespace LorriTo.REST.NotificationManagement
{
    public class RequiredParamsNotSet : Exception
    {
        public RequiredParamsNotSet() { }
        public RequiredParamsNotSet(string message) : base(message) { }
        public RequiredParamsNotSet(string message, Exception inner) : base(message, inner) { }
    }
}
