/*
 * Module and BusinessObject are plain ints that default to 0. DataType, IsUnique and FormId are
 * nullable and may be left unset, which gives the list query three optional parameters.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries
{
   public class GetAttributeDefinitionListQuery : BaseListQuery
    {
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public int? DataType { get; set; }
        public bool? IsUnique { get; set; }
        public Guid? FormId { get; set; }
    }
}
