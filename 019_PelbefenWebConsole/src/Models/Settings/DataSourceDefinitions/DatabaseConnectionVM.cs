using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.DevicesDiscovery.CDP;
using Pelbefen.DevicesDiscovery.DNS;
using Pelbefen.DevicesDiscovery.Network;
using Pelbefen.DevicesDiscovery.Network.Scanners.Interfaces;
using Pelbefen.DevicesDiscovery.SNMP;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.AccessRightDefinitions;
using Pelbefen.Web.Console.Models.Settings.OrgCIDefinitions;
using Pelbefen.Web.Console.Models.Settings.RuleDefinitions;
using Pelbefen.Web.Console.Models.Settings.Support;
using Pelbefen.Web.Console.Models.Settings.UserAdministration;
using Pelbefen.Web.Console.Models.Settings.UserRoleDefinitions;
using Pelbefen.Web.Console.Models.Settings.WorkflowDefinitions;
using Pelbefen.Web.Console.Models.Settings.WorkflowEngine;
using Pelbefen.Web.Console.Utilities;
using Pelbefen.Web.Console.Utilities.Export;
using Pelbefen.Web.Console.Utilities.Translations;
using Pelbefen.Web.DTO.Settings.WorkflowDefinitions.EngineSettings;
using Pelbefen.Shared.RuleEngine;
using Pelbefen.RuleEngine.Actions;
using Microsoft.Extensions.Configuration;
using Pelbefen.Web.Console.Utilities.Migration;
using Pelbefen.Web.DTO.Settings.Support;
using Pelbefen.Web.DTO.Settings.WorkflowDefinitions;
using Pelbefen.Web.DTO.Common;
using DNTCaptcha.Core;
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel.DataAnnotations;
using static Pelbefen.Web.Console.Utilities.Translations.LanguageUtility;
using System.IO;
using Pelbefen.Shared;
using Pelbefen.Shared.EmailService;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Utilities.Common;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Settings.AccessRightDefinitions;
using Pelbefen.Web.DTO.Settings.UserInterface;
using Pelbefen.Web.DTO.Settings.UserRoleDefinitions;
using Pelbefen.Web.Handlers;
using Pelbefen.Web.Console.Utilities.Extensions;
using Pelbefen.Web.Console.Utilities.Tenant;
using System.Text.Json;
using System.Reflection.PortableExecutable;
using Pelbefen.Shared.ITM;
using Pelbefen.Web.Console.Models.Settings.OrgCIDefinitions.CITypeRelationDefinitions;
using Pelbefen.Web.DTO.Settings.OrgCIDefinitions.CITypeRelationDefinitions;
using NCalc;
using Microsoft.AspNetCore.Html;
using Pelbefen.Shared.Const;
using Pelbefen.Shared.Map;
using Pelbefen.Resources;
using Pelbefen.Web.Console.Models.Settings.Diagnostics;
using Pelbefen.Shared.Diagnostics;
using Pelbefen.Web.DTO.Settings.DataSourceDefinitions;
using Pelbefen.Web.DTO.Settings.DatabaseConnection;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;
using Pelbefen.Web.DTO.Settings.DirectoryService;
using Pelbefen.Shared.DevicesDiscovery;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    /// <summary>
    /// Modal edit model for a database connection. Both constructors render the same partial view.
    /// </summary>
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
        /// Defaults to "XE" for new connections. The DTO constructor overwrites it, so an existing
        /// connection with no service name ends up with null, not "XE".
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

        [Display(Name = "Privilege level")]
        public string DBAPrivilege { get; set; }

        [Display(Name = "Use Windows Authentication (Active Directory)")]
        public bool ADAuthorization { get; set; }

        public bool IsEdit { get; set; }
        
        public DatabaseConnectionVM() : base("DatabaseConnection/EdditableDatabaseConnectionView") { }

        /// <summary>
        /// Copies every field from the DTO, including the stored password, so the value is put back
        /// into the edit form.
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
        /// Id and IsEdit are left out of this DTO. The caller has to carry the id separately when
        /// updating.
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
        /// User name and password are required only when Windows authentication is off. This cannot
        /// be expressed with attributes, so call it before checking ModelState.IsValid.
        /// </summary>
        public void ApplyErrors(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState, IStringLocalizer<DatabaseConnectionVM> localizer)
        {
            // string.IsNullOrEmpty lets a whitespace-only value through.
            if (!ADAuthorization && string.IsNullOrEmpty(UserName))
            {
                modelState.AddModelError("UserName", localizer["Username is required!"].Value);
            }
            if (!ADAuthorization && string.IsNullOrEmpty(Password))
            {
                modelState.AddModelError("Password", localizer["Password is required!"].Value);
            }
        }
    }
}
