/*
 * Request to update an asset state's translated name, where a null NameId fails validation.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands
{
    public class UpdatePhysicalInventoryAssetStateCommand : UpdateCommand
    {
        /// <summary>
        /// The {0} placeholder takes the member name, so the message reads "You should fill out a
        /// NameId."
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; } = default!;
    }
}
