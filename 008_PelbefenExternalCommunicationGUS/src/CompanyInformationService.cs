/*
 * Combines company data from the Polish GUS registry and the EU VIES VAT service into one
 * CompanyInformation record. Where both services are used, GUS is awaited first and VIES second,
 * one after the other. GUS values win, and VIES only supplies Name and Address when the GUS value
 * is null. GUS errors propagate as exceptions, while a VIES failure comes back as null and leaves
 * the GUS data in place.
 */
using Pelbefen.ExternalCommunication.GUSAndVIES.Models;
using System.Threading.Tasks;

namespace Pelbefen.ExternalCommunication.GUSAndVIES
{
    public class CompanyInformationService
    {
        /// <summary>
        /// Looks up one NIP in both services, and viesCountryCode is sent to VIES as the country of
        /// that same number. Because ?? only replaces null, an empty GUS name is kept over the VIES
        /// one. ZipCode, City and the other registry fields never fall back to VIES.
        /// </summary>
        public static async Task<CompanyInformation> GetCompanyInformationByNipAsync(string vatin, string gusUserKey = null, string viesCountryCode = "PL")
        {
            var regonResponse = await GUSApi.GetCompany(gusUserKey, vatin);
            var vatResponse = await VatInformationService.GetAsync(viesCountryCode, vatin);
            return new CompanyInformation
            {
                Address = regonResponse?.Street ?? vatResponse?.Address,
                Name = regonResponse?.Name ?? vatResponse?.Name,
                ZipCode = regonResponse?.PostalCode,
                City = regonResponse?.City,
                State = regonResponse?.Province,
                County = regonResponse?.County,
                NIP = regonResponse?.Nip,
                REGON = regonResponse?.Regon
            };
        }

        /// <summary>
        /// Uses GUS alone, so no VIES fallback applies to Name or Address. REGON is echoed from the
        /// argument rather than read from the reply.
        /// </summary>
        public static async Task<CompanyInformation> GetCompanyInformationByRegonAsync(string regon, string gusUserKey = null, string viesCountryCode = "PL")
        {
            var gusInfo = await GUSApi.GetCompany(gusUserKey, regon: regon);
            var company = new CompanyInformation
            {
                Address = gusInfo?.Street,
                Name = gusInfo?.Name,
                ZipCode = gusInfo?.PostalCode,
                City = gusInfo?.City,
                State = gusInfo?.Province,
                County = gusInfo?.County,
                NIP = gusInfo?.Nip,
                REGON = regon
            };
            return company;
        }

        public static async Task<CompanyInformation> GetCompanyInformationForCRUAsync(string vatin, string regon, string gusUserKey = null, string viesCountryCode = "PL")
        {
            EuropeanVatInformation vatResponse = null;
            GusCompanyInformation gusInfo;
            // A non-blank REGON takes precedence and skips VIES entirely. Only a NIP lookup also
            // queries VIES; otherwise vatResponse stays null and the ?? fallbacks return the GUS
            // values.
            if (!string.IsNullOrWhiteSpace(regon))
            {
                gusInfo = await GUSApi.GetCompanyForCRU(gusUserKey, regon: regon);
            }
            else
            {
                gusInfo = await GUSApi.GetCompanyForCRU(gusUserKey, vatin);
                vatResponse = await VatInformationService.GetAsync(viesCountryCode, vatin);
            }

            return new CompanyInformation
            {
                Address = gusInfo?.Street ?? vatResponse?.Address,
                Name = gusInfo?.Name ?? vatResponse?.Name,
                ZipCode = gusInfo?.PostalCode,
                City = gusInfo?.City,
                State = gusInfo?.Province,
                County = gusInfo?.County,
                NIP = gusInfo?.Nip,
                REGON = gusInfo?.Regon,
                PropertyNumber = gusInfo?.PropertyNumber,
                Commune = gusInfo?.Commune
            };
        }
    }
}
