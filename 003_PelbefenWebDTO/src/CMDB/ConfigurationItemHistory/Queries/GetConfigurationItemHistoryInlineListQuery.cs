/*
 * List query for the history entries of one item, selected by the required Id.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries
{
    public class GetConfigurationItemHistoryInlineListQuery : BaseListQuery
    {
        public Guid Id  { get; set; }
    }
}
