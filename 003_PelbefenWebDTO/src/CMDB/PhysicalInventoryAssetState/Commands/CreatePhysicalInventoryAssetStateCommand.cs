/*
 * Request to create an asset state whose name is a translation; NameId is required and nullable,
 * so a missing or null Guid fails validation.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands
{
    public class CreatePhysicalInventoryAssetStateCommand : CreateCommand
    {
        [Required]
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; } = default!;
    }
}
