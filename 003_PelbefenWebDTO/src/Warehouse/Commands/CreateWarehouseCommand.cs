/*
 * Payload for creating a warehouse: a translated name and description, each with an optional
 * existing id, plus a code, a default flag and creator details.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class CreateWarehouseCommand : CreateCommand
    {
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? DescriptionId { get; set; }
        public TranslationDto Description { get; set; }
        public string Code { get; set; }
        public bool IsDefault { get; set; } = false;
        public string CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so it reads DateTime.MinValue when the caller leaves it
        /// unset.
        /// </summary>
        public DateTime CreatedDate { get; set; }
    }
}
