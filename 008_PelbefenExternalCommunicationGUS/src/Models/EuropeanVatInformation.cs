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
            // A null Address is rendered as empty text. Line breaks in a VIES address are flattened to commas.
            return CountryCode + " " + VatNumber + ": " + Name + ", " + Address?.Replace("\n", ", ");
        }
    }
}
