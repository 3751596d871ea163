/*
 * Create input for an asset state; [Required] on the nullable NameId rejects null, while Name and
 * Color may be left null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.CMDB.AssetState.Commands
{
    public class CreateAssetStateCommand: CreateCommand
    {
        [Required]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }
        public string? Color { get; set; }

        public bool Disabled { get; set; }
    }
}
