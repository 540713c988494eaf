/*
 * Contract for the REST session state that wrapped objects such as basket receive. It exposes the
 * service description, the service connection and the signed-in user's info, each readable and
 * settable.
 */
using DocuWare.Platform.ServerClient;
using System.Data.SqlClient;
using System.Xml.Serialization;
using DWServices = DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.RESTAgent.Organizations;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets;
using LorriTo.Accomplice.Security;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent
{
    internal interface IRestConnected
    {
        ServiceDescription ServiceDescription { get; set; }

        ServiceConnection ServiceConnection { get; set; }

        UserInfo UserInfo { get; set; }
    }

}
