/*
 * Request to change a diagram's settings: its name, an optional owner, an integer access type, and
 * default and template flags.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;


namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    public class UpdateConfigurationItemDiagramCommand : UpdateCommand
    {
        public string? Name { get; set; }
        public Guid? OwnerId { get; set; }
        public int AccessType { get; set; }
        public bool IsDefault { get; set; }
        public bool IsTemplate { get; set; }
    }
}
