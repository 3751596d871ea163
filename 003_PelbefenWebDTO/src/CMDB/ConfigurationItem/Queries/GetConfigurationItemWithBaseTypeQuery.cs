/*
 * Item list query by an optional base type, with an include-disabled flag and a three-state filter
 * on whether the linked asset is assigned.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemWithBaseTypeQuery : BaseListQuery
    {
        public Guid? BaseCiTypeId { get; set; }
        public bool IncludeDisabled { get; set; }
        public bool? AssociatedAssetIsAssigned { get; set; }

    }
}
