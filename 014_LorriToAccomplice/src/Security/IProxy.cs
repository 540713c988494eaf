/*
 * Settable proxy options: an enable flag, switches for the default proxy and default credentials,
 * explicit credentials and a proxy Uri.
 */
namespace LorriTo.Accomplice.Security
{
    using System;

    public interface IProxy
    {

        Boolean IsEnabled
        { get; set; }


        Boolean UseDefaultProxy
        { get; set; }


        Boolean UseDefaultCredentials
        { get; set; }


        ProxyCredential Credentials
        { get; set; }


        Uri ProxyUri
        { get; set; }

    }
}
