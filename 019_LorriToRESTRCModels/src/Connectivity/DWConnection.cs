using System;
using System.Collections.Generic;
using DocuWare.Platform.ServerClient;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using LorriTo.REST.RC.Resources;
using System.Net;
using DocuWare.Services.Http.Client;

namespace LorriTo.REST.RC.Models.Connectivity
{
    public static class DWConnection
    {

        public static ServiceConnection connectToDocuWare(string pw, string un, string host, string org, bool winLogin)
        {
            try
            {
                ServiceConnection con = null; //attempted connection

                //Try these product types only.  Some will work and some will not.
                List<DWProductTypes> prodTypes = ((DWProductTypes[])Enum.GetValues(typeof(DWProductTypes))).Where(m => m != (DWProductTypes)27).ToList(); //get all product types in an enumerable, convert to list.
                // Remove then Insert moves an existing entry to a position without duplicating it.
                prodTypes.Remove((DWProductTypes)18); //Move this product type to the front.
                prodTypes.Insert(0, (DWProductTypes)18);

                prodTypes.Remove((DWProductTypes)10); //Try this product type second.
                prodTypes.Insert(1, (DWProductTypes)10);

                //Remove product types that are not tried.
                prodTypes.Remove((DWProductTypes)16);
                prodTypes.Remove((DWProductTypes)8);
                prodTypes.Remove((DWProductTypes)22);
                prodTypes.Remove((DWProductTypes)14);
                prodTypes.Remove((DWProductTypes)4);
                prodTypes.Remove((DWProductTypes)23);
                prodTypes.Remove((DWProductTypes)7);
                prodTypes.Remove((DWProductTypes)5);
                prodTypes.Remove((DWProductTypes)6);


                // Tries each product type in turn and stops at the first connection that succeeds.
                for (int i = 0; i < prodTypes.Count; i++)
                {
                    try
                    {
                        //test by product types; try to create the connection
                        if (winLogin) //Windows Login
                        {
                            // Windows login uses the process's current credentials; un, pw and org
                            // are ignored.
                            con = ServiceConnection.CreateWithWindowsAuthentication(new Uri(host), CredentialCache.DefaultCredentials, null, prodTypes[i], null, null);
                            break;
                        }
                        else
                        {
                            // An empty org string means plain password login; a null org takes the
                            // organization branch.
                            if (org == "") //Password Login
                            {
                                con = ServiceConnection.Create(new Uri(host), un, pw, null, prodTypes[i], null, null);
                            }
                            else //With Organization
                            {
                                con = ServiceConnection.Create(new Uri(host), un, pw, org, prodTypes[i], null, null);
                            }

                            break;
                        }
                    }
                    catch (HttpClientRequestException ex)
                    {
                        // An Unauthorized reply whose message is not about licenses means the
                        // credentials were rejected, so no other product type is tried.
                        if (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized && !ex.Message.Contains("None of the registered licenses are available for client"))
                        {
                            throw; // login rejected, throw the exception.
                        }
                        else
                        {
                            // A license or other failure moves on to the next type; only the
                            // failure of the final type is rethrown.
                            if (i == (prodTypes.Count - 1)) //throw the last exception caught.
                            {
                                throw;
                            }
                        }
                    }
                    catch
                    {
                        if (i == (prodTypes.Count - 1)) //throw the last exception caught.
                        {
                            throw;
                        }
                    }
                }

                // Null only if the list of product types ends up empty.
                return con;
            }
            catch (Exception ex)
            {
                // Every failure, including rejected logins, is wrapped with the same message; the
                // real cause is in InnerException.
                throw new Exception(dwMethods.failToConnect, ex);
            }
        }

    }
}
