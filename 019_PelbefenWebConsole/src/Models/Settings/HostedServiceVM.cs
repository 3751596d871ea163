/*
 * Shows a hosted service's name, last error and state. Id has no storage and always returns Name,
 * so services sharing a name share an Id.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class HostedServiceVM
    {
        public string Id
        {
            get
            {
                return Name;
            }
        }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Last error")]
        public string LastError { get; set; }

        [Display(Name = "State")]
        public HostedServiceState State { get; set; }


    }
}
