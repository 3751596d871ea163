/*
 * Lists the attributes of one relation type. The ciRelationTypeId is nullable, so Required rejects
 * a null value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Queries
{
    public class GetCIRelationTypeAttributeListQuery : BaseListQuery
    {
        [Required()]
        public Guid? ciRelationTypeId { get; set; }
    }
}
