/*
 * Carries changed network definition values under the same DataAnnotations limits as the create
 * command: name up to 255 characters, addresses and mask up to 50.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands
{
    public class UpdateNetworkDefinitionCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only text, so an update must keep a first
        /// address.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(50, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Ipv4Address1 { get; set; }

        /// <summary>
        /// Null passes MaxLength, so the second address and the mask may be null.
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
