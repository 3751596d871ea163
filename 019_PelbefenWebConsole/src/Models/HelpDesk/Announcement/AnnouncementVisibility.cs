/*
 * Chooses who an announcement is shown to: the default audience, or an audience picked by dynamic
 * group, user group or organizational structure. The numbers are set explicitly, so reordering or
 * inserting members keeps each value's integer, which matters wherever the value travels as a
 * number.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Services.Navigation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect;
using Pelbefen.Web.DTO;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Navigation;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Services.Navigation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect;
using Pelbefen.Web.Console.Views.Shared.Components.PersonAvatar;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.Web.Console.Models.HelpDesk.Announcement
{
    /// <summary>
    /// Default is 0 and so is also what default(AnnouncementVisibility) and an unassigned field of
    /// this type hold; a model that never sets its visibility falls back to it.
    /// </summary>
    public enum AnnouncementVisibility
    {
        Default = 0,
        /// <summary>
        /// A value outside 0 to 3 can still be cast into this type, as C# enums do not check their
        /// range, so a switch over it may meet none of these four.
        /// </summary>
        DynamicGroups = 1,
        UserGroups = 2,
        OrganizationalStructures = 3
    }
}
