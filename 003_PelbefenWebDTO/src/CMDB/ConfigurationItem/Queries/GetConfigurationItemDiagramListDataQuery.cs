/*
 * Diagram list query with optional item, user and diagram ids; LoadDiagramData stays false unless
 * a caller sets it.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemDiagramListDataQuery : BaseListQuery
    {

        public Guid? CIId { get; set; }

        public Guid? UserId { get; set; }
        public Guid? CIDiagramId { get; set; }
        public bool LoadDiagramData { get; set; } = false;
    }

}
