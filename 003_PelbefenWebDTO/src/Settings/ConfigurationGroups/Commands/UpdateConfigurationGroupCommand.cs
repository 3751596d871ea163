/*
 * Carries the new Name and nullable ParentId for an existing configuration group on top of
 * UpdateCommand.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands
{
    using System;

    using Pelbefen.Web.DTO.Common.Commands;

    public class UpdateConfigurationGroupCommand : UpdateCommand
    {
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
    }
}
