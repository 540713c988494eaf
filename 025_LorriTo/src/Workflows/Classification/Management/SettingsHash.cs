using LorriTo.Workflows.Classification.Models;
using CGLibs.Serialization.Convertor;
using System;
using System.Security.Cryptography;
using System.Text;

namespace LorriTo.Workflows.Classification.Management
{
  internal static class SettingsHash
  {
    public static string Create(ClassificationSettings settings)
    {
      var builder = new StringBuilder();

      // The XML round trip gives a separate copy, so nulling passwords below leaves the caller's
      // settings unchanged.
      var newsettings = Translate.FromXml<ClassificationSettings>(Translate.ToXml(settings));
      foreach (var connection in newsettings.Connections)
      {
        // Passwords enter the hash only through their decrypted text. The stored forms are nulled
        // so they stay out of the serialized XML.
        // A connection added but never edited has no password and no proxy yet.
        builder.Append(connection.Password?.GetDecryptedValue());
        builder.Append(connection.Proxy?.Password?.GetDecryptedValue());
        connection.Password = null;
        if (connection.Proxy != null) connection.Proxy.Password = null;
      }

      builder.Append(Translate.ToXml(newsettings));

      byte[] data = System.Text.Encoding.UTF8.GetBytes(builder.ToString());
      string hash;
      using (var sha = SHA256.Create())
      {
        // A SHA-256 digest is 32 bytes, which gives a 44-character Base64 string.
        hash = Convert.ToBase64String(sha.ComputeHash(data));
      }
      return hash;
    }
  }
}
