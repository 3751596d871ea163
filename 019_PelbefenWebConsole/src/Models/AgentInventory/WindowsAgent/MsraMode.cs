/*
 * Holds the two MsraMode settings a Windows agent model can carry; as a plain enum with no
 * explicit values, it fixes only the names and their order.
 */
using AutoMapper;
using AutoMapper.Configuration.Annotations;
using Flurl;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect;
using Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    /// <summary>
    /// Without explicit numbers, OfferHelp is 0 and AskForInvitation is 1, so default(MsraMode) and
    /// any unset field of this type read as OfferHelp; reordering the members would change their
    /// numeric values.
    /// </summary>
    public enum MsraMode
    {
        OfferHelp,
        AskForInvitation,
    }
}
