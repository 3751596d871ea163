/*
 * Names the three kinds of node used for agent inventory organization data: the organization
 * itself, a unit of its structure, and a single workstation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Web.DTO;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;

namespace Pelbefen.Web.Console.Models.AgentInventory.Agent
{
    /// <summary>
    /// No value is set explicitly, so the members are 0, 1 and 2 in declared order.
    /// </summary>
    public enum OrganizationStructureNodeType
    {
        Organization,
        OrganizationStructure,
        Workstation
    }
}
