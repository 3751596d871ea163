/*
 * Self-registration form: a required user name, a required password entered twice, and tenant and
 * organization ids. These sit on top of the form-attribute content provided by
 * ModalAttributeContentVM.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Organization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Account
{
    public class RegisterAccountVM : ModalAttributeContentVM
    {
        [Display(Name = "User name(email)")]
        [DataType(DataType.EmailAddress)]
        [Required(ErrorMessage = "User name was not given!")]
        public string UserName { get; set; }

        public Guid TenantId { get; set; }
        public Guid OrganizationId { get; set; }

        [DataType(DataType.Password)]
        [Required(ErrorMessage = "Password is required!")]
        public string Password { get; set; }

        [DataType(DataType.Password)]
        [Required(ErrorMessage = "Password is required!")]
        public string RepeatedPassword { get; set; }

        /// <summary>
        /// Posted-form binding of this complex type needs this public parameterless constructor; it
        /// passes an empty string to the base.
        /// </summary>
        public RegisterAccountVM() : base("")
        {
        }

        /// <summary>
        /// Builds the form content from the attribute definitions and dictionaries using the
        /// supplied AutoMapper instance, again with an empty string as the base's last argument.
        /// </summary>
        public RegisterAccountVM(List<FormAttributeDto> fromAttributes, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(fromAttributes, dictionaries, mapper, "")
        {
        }
    }
}
