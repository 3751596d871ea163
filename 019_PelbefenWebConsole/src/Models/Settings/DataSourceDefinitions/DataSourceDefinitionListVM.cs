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
using Pelbefen.Web.Console.Models.Settings.DirectoryService;
using Pelbefen.Web.DTO.Settings.DirectoryService;
using Pelbefen.Shared.DevicesDiscovery;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    /// <summary>
    /// Container for the three data-source grids shown together on one page. Each grid property can
    /// be null until the controller sets it.
    /// </summary>
    public class DataSourceDefinitionListVM
    {
        public DomainControllerGridVM DomainControllerGrid { get; set; }

        public NetworkDefinitionGridVM NetworkDefinitionGrid { get; set; }

        public DatabaseConnectionGridVM DatabaseConnectionGrid { get; set; }
    }
}
