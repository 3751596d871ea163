/*
 * Carries a new relation type with required translation ids for the name and inverse name, their
 * translation objects, an optional description and the AccessPermissionType flag.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationType.Commands
{
    public class CreateCIRelationTypeCommand: CreateCommand
    {
        /// <summary>
        /// This is nullable, so Required rejects a null id even when the Name translation object is
        /// filled in.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId
        {
            get;set;
        }
        public TranslationDto Name
        {
            get;set;
        }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? InverseNameId
        {
            get; set;
        }
        public TranslationDto InverseName
        {
            get;set;
        }

        public string? Description
        {
            get; set;
        }
        public bool AccessPermissionType
        {
            get;set;
        }
        
    }
}
