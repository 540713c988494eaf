/*
 * Serializable contact record for a user, with email, company, contact name, telephone, two
 * address lines, city, state, zip and URL. Every string starts empty instead of null, and ID
 * starts at -1, the same starting value that NMGroup and MailServer use.
 */
namespace LorriTo.REST.NM.Models
{
    [System.Serializable]
    public class NMUser
    {
        public NMUser()
        {
            Email = "";
            ID = -1;
            Company = "";
            Contact = "";
            Telephone = "";
            Address1 = "";
            Address2 = "";
            City = "";
            State = "";
            Zip = "";
            Url = "";
        }

        public string Email { get; set; }
        public int ID { get; set; }
        public string Company { get; set; }
        public string Contact { get; set; }
        public string Telephone { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Url { get; set; }
    }
}
