// Stands in for ES.FX.Vies (VIES VAT number check client; not served by the registry): the request of one check.
namespace ES.FX.Vies;

public class VatCheckRequest
{
    public string CountryCode { get; set; }
    public string VatNumber { get; set; }
}
