/*
 * Checks a VAT number against the EU VIES service through the ES.FX.Vies client and maps the reply
 * to EuropeanVatInformation. Get splits a combined string and delegates to GetAsync, which
 * normalizes the input and turns any failure into a null result.
 */
using ES.FX.Vies;
using Pelbefen.ExternalCommunication.GUSAndVIES.Models; 
using System; 
using System.Threading.Tasks;

namespace Pelbefen.ExternalCommunication.GUSAndVIES
{
    public static class VatInformationService
    {
        /// <summary>
        /// The first two characters are the country code and the rest is the number, so
        /// "PL1234567890" gives "PL" and "1234567890". Input shorter than three characters returns
        /// an already completed null result, and null throws immediately.
        /// </summary>
        public static Task<EuropeanVatInformation> Get(string countryCodeAndVatNumber)
        {
            if (countryCodeAndVatNumber == null)
            {
                throw new ArgumentNullException(nameof(countryCodeAndVatNumber));
            }

            if (countryCodeAndVatNumber.Length < 3)
            {
                return Task.FromResult<EuropeanVatInformation>(null);
            }

            return GetAsync(countryCodeAndVatNumber.Substring(0, 2), countryCodeAndVatNumber.Substring(2));
        }

        public static async Task<EuropeanVatInformation> GetAsync(string countryCode, string vatNumber)
        {
            if (countryCode == null) throw new ArgumentNullException(nameof(countryCode));
            if (vatNumber == null) throw new ArgumentNullException(nameof(vatNumber));

            countryCode = countryCode.Trim();
            // Spaces inside the number are removed, so " 123 456 " becomes "123456"; the country
            // code is only trimmed.
            vatNumber = vatNumber.Trim().Replace(" ", string.Empty);

            // Any exception from the client, such as a network error or a rejected request, is
            // swallowed and reported as null.
            try
            {
                var service = new VatCheckService();
                VatCheckResult response = await service.CheckAsync(new VatCheckRequest
                {
                    CountryCode = countryCode,
                    VatNumber = vatNumber
                });

                return new EuropeanVatInformation
                {
                    CountryCode = response.CountryCode,
                    VatNumber = response.VatNumber,
                    Name = response.Name,
                    Address = response.Address
                };
            }
            catch
            {
                return null;
            }
        }
    }
}
