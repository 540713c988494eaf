/*
 * Holds a serializable record of a file path, a numeric ID and a name; the parameterless
 * constructor marks an unset record with -1 and empty strings.
 */
using System;
using System.IO;


namespace StoredObjects
{
  [Serializable]
  public class StoredObject
  {
    public StoredObject()
    {
      Path = "";
      ID = -1;
      Name = "";
    }
    public StoredObject(string in_Path, int in_ID, string in_Name)
    {
      // Null or blank paths are kept as given, since FileInfo rejects them; others become
      // absolute, resolved against the current directory.
      Path = string.IsNullOrWhiteSpace(in_Path) ? in_Path : new FileInfo(in_Path).FullName;
      ID = in_ID;
      Name = in_Name;
    }
    public string Path { get; set; } // complete path
    public int ID { get; set; }
    public string Name { get; set; }

    public override string ToString()
    {
      return $"Name:{Name ?? ""} , ID: {ID}";
    }
  }

}
