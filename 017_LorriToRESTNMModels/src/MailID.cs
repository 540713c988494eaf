/*
 * Identifies a mail recipient by kind (group, user or field), numeric id, name and email
 * addresses. The parameterless constructor gives a User with ID -1, an empty name and an empty
 * list. The other constructor keeps a reference to the passed list rather than copying it.
 */
using System.Collections.Generic;

namespace LorriTo.REST.NM.Models
{
    [System.Serializable()]
    public class MailID
    {

        public MailID()
        {
            Type = IDType.User;
            ID = -1;
            Name = "";
            Emails = new List<string>();
        }
        public MailID(IDType in_Type, int in_ID, string in_Name, List<string> in_Email)
        {
            this.Type = in_Type;
            this.ID = in_ID;
            this.Name = in_Name;
            this.Emails = in_Email;
        }

        public enum IDType
        {
            Group,
            User,
            DWField
        }

        public IDType Type { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public List<string> Emails { get; set; }

    }
}
