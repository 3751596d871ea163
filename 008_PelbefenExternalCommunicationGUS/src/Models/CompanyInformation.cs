/*
 * Flat result record returned by the lookup service, holding GUS registry fields with VIES
 * fallbacks for name and address; every property is a settable string that may be null.
 */
namespace Pelbefen.ExternalCommunication.GUSAndVIES.Models
{
    public class CompanyInformation
    {
        public string Address { get; set; }
        public string Name { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string State { get; set; }
        public string PropertyNumber { get; set; }
        public string NIP { get; set; }
        public string REGON { get; set; }
        public string Commune { get; set; }
    }
}
