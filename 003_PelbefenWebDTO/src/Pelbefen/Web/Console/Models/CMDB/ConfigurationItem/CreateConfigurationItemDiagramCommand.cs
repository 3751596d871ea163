/*
 * Command payload for creating a diagram that may be tied to an owner and a configuration item,
 * with an integer access type and flags for default and template.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class CreateConfigurationItemDiagramCommand : CreateCommand
    {
        public string Name { get; set; }
        public Guid? OwnerId { get; set; }
        public Guid? ConfigurationItemId { get; set; }
        public int AccessType { get; set; }
        public bool IsDefault { get; set; }
        public bool IsTemplate { get; set; } = false;

    }
}
