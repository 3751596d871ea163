using Pelbefen.Web.DTO.Common.Queries;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries
{
    /// <summary>
    /// Represents a query to get attribute definitions for a specific business object and attribute types
    /// </summary>
    public class GetAttributeDefinitionForTypeAndBusinessObjectQuery : BaseListQuery
    {
        /// <summary>
        /// Gets or sets the business object type
        /// </summary>
        public BusinessObjectType BusinessObject { get; set; }

        /// <summary>
        /// Gets or sets the list of attribute data types to filter by
        /// </summary>
        public List<AttributeDataType> AttributeDataTypes { get; set; }
    }
}
