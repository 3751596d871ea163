/*
 * Intermediate record filled by GUSApi from values cut out of GUS replies; a field whose tag is
 * not found stays null, and Street may already include the property number.
 */
namespace Pelbefen.ExternalCommunication.GUSAndVIES.Models
{
    public class GusCompanyInformation
    {
        public string Name { get; set; }
        public string Regon { get; set; }
        public string Nip { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string PropertyNumber { get; set; }
        public string Street { get; set; }
        public string County { get; set; }
        public string Commune { get; set; }
    }
}
