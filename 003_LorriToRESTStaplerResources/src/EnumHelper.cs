/*
 * Finds a public property of a type by name and returns its value as a string, or else the name.
 */
using System;
using System.Linq;

namespace LorriTo.REST.Stapler.Resources
{
    public static class EnumHelper
    {
        public static string GetResource(string propname, Type resourceType)
        {
            // If no property matches or its value is null, propname itself is returned.
            return resourceType.GetProperties()
                .FirstOrDefault(m => m.Name == propname)?
                .GetValue(propname)?
                .ToString() ?? propname;
        }
    }
}//End namespace
