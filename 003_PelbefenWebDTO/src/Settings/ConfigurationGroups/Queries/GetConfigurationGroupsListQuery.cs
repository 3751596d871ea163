/*
 * Lists configuration groups, with an OnlyRoots flag and an optional ParentId as its options.
 */
namespace Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries
{
    using System;

    using Pelbefen.Web.DTO.Common.Queries;

    public class GetConfigurationGroupsListQuery : BaseListQuery
    {
        public bool OnlyRoots { get; set; }
        public Guid? ParentId { get; set; }
    }
}
