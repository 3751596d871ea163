// Stands in for Nager.Country.ICountryInfo: a country's code and its common (English) name.
namespace Nager.Country;

public interface ICountryInfo
{
    Alpha2Code Alpha2Code { get; }

    string CommonName { get; }
}
