/*
 * Grid variant of the item list query: it inherits all of that query's filters and adds a view
 * definition id and a selection flag.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.Asset;
using System;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;


namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemGridInlineListQuery :  GetConfigurationItemListQuery
    {
        public Guid? ViewDefinitionId { get; set; }
        public bool ForSelection { get; set; }
   }
}
