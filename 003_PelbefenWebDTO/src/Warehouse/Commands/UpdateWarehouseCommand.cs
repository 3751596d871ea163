/*
 * Update payload for a warehouse. It has the same fields as the create command, but it records who
 * made the update and when, in place of who created the warehouse.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class UpdateWarehouseCommand : UpdateCommand
    {
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? DescriptionId { get; set; }
        public TranslationDto Description { get; set; }
        public string Code { get; set; }
        public bool IsDefault { get; set; } = false;
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so it reads DateTime.MinValue when the caller leaves it
        /// unset.
        /// </summary>
        public DateTime UpdatedDate { get; set; }
    }
}
