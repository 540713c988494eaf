using System;

namespace LorriTo.REST.Stapler.StapleObject
{
    /// <summary>
    /// Type of authentication to perform for the report REST call
    /// </summary>
    public enum LoginType {
        /// <summary>
        /// NT Domain Secure Authentication
        /// </summary>
        windows,
        /// <summary>
        /// DocuWare Authentication
        /// </summary>
        docuware
    }

    /// <summary>
    /// Comparisons to Staple Count
    /// </summary>
    public enum StapleCountComparison {
        /// <summary>
        /// Is the Staple Count Greater than, gt()
        /// </summary>
        greaterthan,
        /// <summary>
        /// Is the Staple Count Equal to, eq()
        /// </summary>
        equalto
    }
}
