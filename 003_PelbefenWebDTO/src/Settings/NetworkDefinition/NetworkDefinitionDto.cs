/*
 * Returns a stored network definition: name, first IPv4 address, optional second address and mask,
 * subnet flag and optional credential ids.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition
{
    public class NetworkDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Ipv4Address1 { get; set; }

        /// <summary>
        /// Nullable here, matching the commands, where only MaxLength applies.
        /// </summary>
        public string? Ipv4Address2 { get; set; }

        public string? SubnetMask { get; set; }

        public bool IsEntireSubnet { get; set; }

        public Guid? CredentialSnmpId { get; set; }

        public Guid? CredentialWindowsId { get; set; }

        public bool IdentifyDevicesOnlyByNameOrIPAddress { get; set; }
    }
}
