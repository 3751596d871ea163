/*
 * Lists CI relation permits with two nullable guid parameters: a CI type id and a relation type
 * id.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries
{
    public class GetCIRelationPermitsListQuery: BaseListQuery
    {
        public Guid? ciTypeId { get; set; }
        public Guid? ciRelationType { get; set; }
    }
}
