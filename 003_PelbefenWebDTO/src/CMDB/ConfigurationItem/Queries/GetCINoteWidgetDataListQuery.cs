/*
 * Note widget list query for the notes of one configuration item, given by a required id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetCINoteWidgetDataListQuery : BaseListQuery
    {
        public Guid ConfigurationItemId { get; set; }
    }
}
