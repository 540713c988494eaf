/*
 * Message-only exception type for documents; it adds nothing beyond its constructor.
 */
using System;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    public class LockException: Exception
    {
        public LockException(string message):base(message)
        { }
    }
}
