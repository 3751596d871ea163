/*
 * Holds one lookup request as plain settable strings: a search mode, NIP and REGON numbers, and a
 * country code.
 */
namespace Pelbefen.Web.Console.Models.Core.CRUContract
{
    public class CRUContractAutocompleteVM
    {
        public string SearchMode { get; set; }
        public string Nip { get; set; }
        public string Regon { get; set; }
        public string CountryCode { get; set; }
    }
}
