// Stands in for ES.FX.Vies (VIES VAT number check client; not served by the registry): the answer of one check.
namespace ES.FX.Vies;

public class VatCheckResult
{
    public string CountryCode { get; set; }
    public string VatNumber { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
}
