/*
 * Holds a path, a numeric ID, a name and an ObjectType for one stored item. The parameterless
 * constructor gives empty strings and an ID of -1, and ToString shows only the name and ID.
 */
using System;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.Stapler.Resources;
using DocumentsQueryResult = DocuWare.Platform.ServerClient.DocumentsQueryResult;
using System.IO;
using LoggerProject;

namespace LorriTo.REST.Stapler
{
    #region stored object
    public class StoredObject
    {
        public StoredObject()
        {
            Path = "";
            // -1 marks an ID that has not been set, and Type keeps its default enum value.
            ID = -1;
            Name = "";
        }

        public StoredObject(string in_Path, int in_ID, string in_Name, ObjectType type)
        {
            Path = in_Path;
            ID = in_ID;
            Name = in_Name;
            Type = type;
        }

        public string Path { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }

        public ObjectType Type { get; set; }

        public override string ToString()
        {
            // A null Name prints as empty, e.g. "Name: , ID: -1".
            return string.Format("Name:{0} , ID: {1}", Name ?? "", ID);
        }
    }
    #endregion
}
