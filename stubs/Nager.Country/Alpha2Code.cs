// Stands in for Nager.Country.Alpha2Code: the two-letter ISO 3166 code of a country.
namespace Nager.Country;

public readonly record struct Alpha2Code(string Value)
{
    public override string ToString() => Value;
}
