/*
 * Modal view model for a network definition. It pairs a name and an IPv4 address range or subnet
 * with optional SNMP and Windows credential ids and their select lists. How the addresses and the
 * mask are validated depends on IsEntireSubnet.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class NetworkDefinitionVM : ModalContentVM
    {
        public Guid? Id { get; set; }
        
        [Display(Name = "Name"), Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [Display(Name = "Ipv4 Address 1"), Required(ErrorMessage = "IPv4 address is required!")]
        [IPv4Address]
        public string Ipv4Address1 { get; set; }

        /// <summary>
        /// This property is not marked Required, yet IPv4Address reports it as missing unless
        /// IsEntireSubnet is true.
        /// </summary>
        [Display(Name = "Ipv4 Address 2"), IPv4Address]
        public string Ipv4Address2 { get; set; }

        [Display(Name = "Subnet mask"), SubnetMask]
        public string SubnetMask { get; set; }

        public bool IsEntireSubnet { get; set; }

        [Display(Name = "Credential SNMP")]
        public Guid? CredentialSnmpId { get; set; }

        [Display(Name = "Credential Windows")]
        public Guid? CredentialWindowsId { get; set; }

        public SelectList AvalaibleCredentialsSnmp { get; set; }
        public SelectList AvalaibleCredentialWindows { get; set; }

        [Display(Name = "Identify devices only by name or IP address")]
        public bool IdentifyDevicesOnlyByNameOrIPAddress { get; set; }

        public NetworkDefinitionVM() : base("NetworkDefinition/NetworkDefinitionView")
        {
            // Defaulting to true means a new model validates SubnetMask and skips Ipv4Address2
            // until the flag is cleared.
            IsEntireSubnet = true;
        }
    }
}
