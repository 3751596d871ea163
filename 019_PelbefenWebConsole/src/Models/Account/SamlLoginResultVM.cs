using Newtonsoft.Json;
using System;

namespace Pelbefen.Web.Console.Models.Account
{
    /// <summary>
    /// Outcome of a SAML login, carrying the SAML response and relay state.
    /// </summary>
    public class SamlLoginResultVM
    {
        public SamlLoginResultVM()
        {
        }

        public string ErrorMsg { get; set; }
        public string Code { get; set; }

        public bool IsSuccessful { get; set; }

        public string SAMLResponse { get; set; }

        public string RelayState { get; set; }
    }
}
