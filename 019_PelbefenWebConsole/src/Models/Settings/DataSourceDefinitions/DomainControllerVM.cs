/*
 * Form model for one domain-controller connector: address, port, credentials, TLS options and
 * directory search settings. The constructor seeds the port and OU filter, and attributes require
 * name, address, password and BaseDN.
 */
using Pelbefen.Shared.DirectoryService;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class DomainControllerVM
    {
        public DomainControllerVM()
        {
            // 389 is the standard LDAP port; the property is a plain int with no range check.
            Port = 389;
            // LDAP filter syntax matching objects whose objectCategory is organizationalUnit.
            FilterOUs = "(objectCategory=organizationalUnit)";
        }

        public Guid Id { get; set; }

        [Display(Name = "Connector")]
        public DomainControllerDataSource DataSource { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required.")]
        public string Name { get; set; }

        [Display(Name = "Domain controller address")]
        [Required(ErrorMessage = "Domain controller address is required.")]
        public string DomainControllerAddress { get; set; }

        [Display(Name = "Port")]
        public int Port { get; set; }

        [Display(Name = "User name")]
        public string Username { get; set; }

        /// <summary>
        /// Required with no exception, so a blank password fails attribute validation on every
        /// post.
        /// </summary>
        [Display(Name = "Password")]
        [Required(ErrorMessage = "Password is required.")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [Display(Name = "SSL")]
        public bool SSL { get; set; }

        [Display(Name = "Validate remote certificate")]
        public bool ValidateRemoteCertificate { get; set; }

        [Display(Name = "BaseDN")]
        [Required(ErrorMessage = "BaseDN is required.")]
        public string BaseDN { get; set; }

        public string SearchFilter { get; set; }

        [Display(Name = "Filter organizational units")]
        public string FilterOUs { get; set; }
        /// <summary>
        /// No Display or validation attribute, so any int is accepted.
        /// </summary>
        public int DomainServerType { get; set; }

        [Display(Name = "Pagination")]
        public bool Pagination { get; set; }
    }
}
