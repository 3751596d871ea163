namespace Pelbefen.ExternalCommunication.GUSAndVIES.Models
{
    public class EuropeanVatInformation
    {
        public string CountryCode { get; set; }
        public string VatNumber { get; set; }
        public string Address { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            // Throws when Address is null. Line breaks in a VIES address are flattened to commas.
            return CountryCode + " " + VatNumber + ": " + Name + ", " + Address.Replace("\n", ", ");
        }
    }
}
