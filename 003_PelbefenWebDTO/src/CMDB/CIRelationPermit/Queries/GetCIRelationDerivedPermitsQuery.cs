/*
 * Asks for the relation permits derived for one CI type, identified by CITypeId alongside
 * BaseQuery's fields.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries
{
    public class GetCIRelationDerivedPermitsQuery: BaseQuery
    {
        [Required()]
        public Guid CITypeId { get; set; }
    }
}
