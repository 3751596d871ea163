/*
 * Carries a new network definition as IPv4 addresses and an optional subnet mask, plus optional
 * SNMP and Windows credential ids, with DataAnnotations length and presence rules.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands
{
    public class CreateNetworkDefinitionCommand : CreateCommand
    {
        /// <summary>
        /// {0} becomes the property's display name and {1} the limit, so a 256-character Name fails
        /// with a message naming 255.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(50, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Ipv4Address1 { get; set; }

        /// <summary>
        /// MaxLength lets null pass, so the second address may be left out.
        /// </summary>
        [MaxLength(50, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Ipv4Address2 { get; set; }

        [MaxLength(50, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string SubnetMask { get; set; }

        public bool IsEntireSubnet { get; set; }

        public Guid? CredentialSnmpId { get; set; }

        public Guid? CredentialWindowsId { get; set; }

        public bool IdentifyDevicesOnlyByNameOrIPAddress { get; set; }
    }
}
