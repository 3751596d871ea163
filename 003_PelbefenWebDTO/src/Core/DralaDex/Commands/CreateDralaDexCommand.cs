/*
 * Carries the input for creating a DralaDex instance: name and description, license text, default
 * user password, product, web API URL and default language. The DataAnnotations attributes mark
 * the fields a caller must supply.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.License;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DralaDex.Commands
{
    public class CreateDralaDexCommand : CreateCommand
    {
        public Guid Id { get; set; }
        /// <summary>
        /// The message uses the library default, since no ErrorMessage is given; Description,
        /// UrlWebApi and DefaultLanguage are not marked as required.
        /// </summary>
        [Required]
        public string Name { get; set; }
        public string Description { get; set; }
        [Required]
        public string License { get; set; }
        [Required]
        public string DefaultUserPassword { get; set; }
        [Required]
        public LicenseProduct Product { get; set; }
        public string UrlWebApi { get; set; }
        public LanguageCode DefaultLanguage { get; set; }
    }
}
