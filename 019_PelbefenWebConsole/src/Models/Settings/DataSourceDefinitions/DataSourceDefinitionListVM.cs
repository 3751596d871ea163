/*
 * Groups the three data-source grids (domain controllers, network definitions and database
 * connections) into one view model, so a single page can render all of them together.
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
using Pelbefen.Shared;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO;
using System.Text.Json;
using System.Reflection.PortableExecutable;
using NCalc;
using Microsoft.AspNetCore.Html;
using Pelbefen.Web.Console.Models.Settings.Diagnostics;
using Pelbefen.Web.Console.Models.Settings.DirectoryService;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class DataSourceDefinitionListVM
    {
        /// <summary>
        /// Each grid property is null until the caller assigns it, because the class builds none of
        /// them itself.
        /// </summary>
        public DomainControllerGridVM DomainControllerGrid { get; set; }

        public NetworkDefinitionGridVM NetworkDefinitionGrid { get; set; }

        public DatabaseConnectionGridVM DatabaseConnectionGrid { get; set; }
    }
}
