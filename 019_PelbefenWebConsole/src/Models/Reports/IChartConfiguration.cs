/*
 * Describes the settings of one report chart as a flat set of properties: the chosen category
 * field, value field, metric, aggregates, date grouping, unit type and condition, plus titles,
 * colors, icon, filters and the ids of a UI view definition and a schedule definition. Each choice
 * has a get-only list of SelectListItem options beside it, so a caller reads the options and sets
 * only the selected value. SetLocalizer hands in the localizer the implementation uses, and ToJson
 * and FromJson turn the settings into a string and back.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Pelbefen.Web.Console.Models.Reports
{
    public interface IChartConfiguration
    {
        IEnumerable<SelectListItem> CategoryFileds { get; }
        IEnumerable<SelectListItem> Fields { get; }
        IEnumerable<SelectListItem> MetricsItems { get;}
        IEnumerable<SelectListItem> Conditions { get;}
        IEnumerable<SelectListItem> DateAggregates { get;}
        IEnumerable<SelectListItem> UnitTypes { get;}
        string CategoryField { get; set; }
        string Field { get; set; }
        string Aggregate { get; set; }
        string MetricsItem { get; set; }
        string Name { get; set; }
        string Title { get; set; }
        string Filters { get; set; }
        bool IsStacked { get; set; }
        bool IsGrouped { get; set; }
        double ConditionValue { get; set; }
        string Condition { get; set; }
        string Text { get; set; }
        string Color { get; set; }
        string ForegroundColor { get; set; }
        string Icon { get; set; }
        string CategoryFieldTitle { get; set; }
        string FieldTitle { get; set; }
        string MetricsItemTitle { get; set; }
        string AggregateField { get; set; }
        string SubAggregateField { get; set; }
        string DateAggregate { get; set; }
        EReportUnitType UnitType { get; set; }
        string UnitTypeMask { get; set; }
        string WorkLogColumn { get; set; }
        Guid? UIViewDefinitionId { get; set; }
        Guid? ScheduleDefinitionId { get; set; }

        void SetLocalizer(IStringLocalizer localizer);
        /// <summary>
        /// FromJson returns an IChartConfiguration rather than void, so a caller keeps the returned
        /// object; whether it is this instance or a new one depends on the implementation.
        /// </summary>
        string ToJson();
        IChartConfiguration FromJson(string value);
    }
}
