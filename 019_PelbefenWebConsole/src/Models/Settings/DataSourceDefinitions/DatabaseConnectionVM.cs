/*
 * Form model for creating or editing a database connection inside a modal. It is filled from a
 * DatabaseConnectionDto, bound back from the posted form, checked by attributes plus ApplyErrors,
 * and turned into a DatabaseConnectionToManipulationDto. Both constructors hand the same view path
 * to ModalContentVM, so new and existing connections share one form. IsEdit exists only on this
 * model and changes which credentials ApplyErrors demands.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Microsoft.Extensions.Configuration;
using Pelbefen.Web.DTO.Common;
using DNTCaptcha.Core;
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Pelbefen.Shared;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO;
using System.Text.Json;
using System.Reflection.PortableExecutable;
using NCalc;
using Microsoft.AspNetCore.Html;
using Pelbefen.Web.Console.Models.Settings.Diagnostics;
using Pelbefen.Web.DTO.Settings.DatabaseConnection;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class DatabaseConnectionVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Connection name")]
        [Required(ErrorMessage = "Connection name is required!")]
        public string Name { get; set; }

        [Display(Name = "Database engine")]
        public DatabaseConnectionEngine DatabaseEngine { get; set; }

        [Display(Name = "Server")]
        [Required(ErrorMessage = "Server is required!")]
        public string Server { get; set; }

        [Display(Name = "Database name")]
        [Required(ErrorMessage = "Database name is required!")]
        public string DatabaseName { get; set; }

        /// <summary>
        /// "XE" is only the starting value for a new form; the DTO constructor overwrites it with
        /// the stored value, even when that is null.
        /// </summary>
        [Display(Name = "Service name")]
        public string ServiceName { get; set; } = "XE";

        [Display(Name = "SID")]
        public string SID { get; set; }

        [Display(Name = "User name")]
        public string UserName { get; set; }


        [Display(Name = "Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        /// <summary>
        /// Free text; no attribute limits which privilege names are accepted.
        /// </summary>
        [Display(Name = "Privilege level")]
        public string DBAPrivilege { get; set; }

        [Display(Name = "Use Windows Authentication (Active Directory)")]
        public bool ADAuthorization { get; set; }

        /// <summary>
        /// Not copied from or to any DTO, so it must be set by the caller or arrive in the posted
        /// form for ApplyErrors to treat a request as an edit.
        /// </summary>
        public bool IsEdit { get; set; }
        
        public DatabaseConnectionVM() : base("DatabaseConnection/EdditableDatabaseConnectionView") { }

        /// <summary>
        /// Copies every stored field, including Password, into the form model; IsEdit stays false
        /// here.
        /// </summary>
        public DatabaseConnectionVM(DatabaseConnectionDto c) : base("DatabaseConnection/EdditableDatabaseConnectionView")
        {
            Id = c.Id;
            Name = c.Name;
            DatabaseEngine = c.DatabaseEngine;
            Server = c.Server;
            DatabaseName = c.DatabaseName;
            ServiceName = c.ServiceName;
            SID = c.SID;
            UserName = c.UserName;
            Password = c.Password;
            DBAPrivilege = c.DBAPrivilege;
            ADAuthorization = c.ADAuthorization;
        }

        /// <summary>
        /// Id and IsEdit are left out of the result, so any Id has to travel separately.
        /// </summary>
        public DatabaseConnectionToManipulationDto GetManipulationDTO()
        {
            return new DatabaseConnectionToManipulationDto
            {
                Name = Name,
                DatabaseEngine = DatabaseEngine,
                Server = Server,
                DatabaseName = DatabaseName,
                ServiceName = ServiceName,
                SID = SID,
                UserName = UserName,
                Password = Password,
                DBAPrivilege = DBAPrivilege,
                ADAuthorization = ADAuthorization,
            };
        }

        /// <summary>
        /// User name and password are required only when Windows authentication is off (the password
        /// only on create). This cannot
        /// be expressed with attributes, so call it before checking ModelState.IsValid.
        /// </summary>
        public void ApplyErrors(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState, IStringLocalizer<DatabaseConnectionVM> localizer)
        {
            // Example: with Windows authentication off and an empty UserName, an error is added
            // under the "UserName" key, which matches the property name so it shows beside that
            // field.
            if (!ADAuthorization && string.IsNullOrEmpty(UserName))
            {
                modelState.AddModelError("UserName", localizer["Username is required!"].Value);
            }
            // On edit a blank password keeps the stored one (the form never shows it).
            if (!ADAuthorization && !IsEdit && string.IsNullOrEmpty(Password))
            {
                // With ADAuthorization true neither check runs, so both credentials may be blank.
                modelState.AddModelError("Password", localizer["Password is required!"].Value);
            }
        }
    }
}
