/*
 * Update input that mirrors the create command: NameId must be non-null, the Name translation and
 * Color stay optional, and Disabled is a plain flag.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetState.Commands
{
    public class UpdateAssetStateCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public string? Color { get; set; }

        public bool Disabled { get; set; }
    }
}
