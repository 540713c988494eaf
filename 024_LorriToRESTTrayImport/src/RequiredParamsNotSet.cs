/*
 * An exception type with the three usual constructors, each passing its arguments on to Exception.
 */
using System;

namespace LorriTo.REST.TrayImport
{
    class RequiredParamsNotSet : Exception
    {
        public RequiredParamsNotSet()
        { }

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
