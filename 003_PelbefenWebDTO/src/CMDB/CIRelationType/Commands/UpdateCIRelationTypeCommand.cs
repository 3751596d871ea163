/*
 * Carries the edited name, inverse name, description and AccessPermissionType of an existing
 * relation type. Its fields and validation attributes match those of the create command.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType.Commands
{
    public class UpdateCIRelationTypeCommand : UpdateCommand
    {

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId
        {
            get;set;
        }
        public TranslationDto Name
        {
            get;set;
        }
        /// <summary>
        /// This is nullable, so Required fails on a missing InverseNameId whatever InverseName
        /// holds.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? InverseNameId
        {
            get;set;
        }
        public TranslationDto InverseName
        {
            get; set;
        }
        public string? Description
        {
            get;set;
        }
        public bool AccessPermissionType
        {
            get;set;
        }
        
    }
}
