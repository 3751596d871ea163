/*
 * A flat row for inline grid editing of CI relation types, filled from a
 * CIRelationTypeGridInlineDto.
 */
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using System;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeGridInlineVM
    {
        public CIRelationTypeGridInlineVM()
        {
        }
        /// <summary>
        /// Copies the four fields one by one.
        /// </summary>
        public CIRelationTypeGridInlineVM(CIRelationTypeGridInlineDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            Description = dto.Description;
            InverseName = dto.InverseName;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string InverseName { get; set; }
        public string Description { get; set; }
    }
}
