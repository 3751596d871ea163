/*
 * Describes a multi-select control: selected Guid values, its data source and text and value
 * fields, a maximum count, and string settings for templates, filtering and event handlers.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect;

public interface IMultiSelect
{
    /// <summary>
    /// Values is get-only, yet its list can still be changed in place.
    /// </summary>
    List<Guid> Values { get; }
    string Key { get; }
    string ControlName { get; }
    string DataTextField { get; }
    string DataValueField { get; }
    int MaxCount { get; }
    string DataFilter { get; }
    string OnDataBound { get; }
    string OnChange { get; }
    string AdditionalDataFunction { get; }
    string TagTemplateId { get; }
    string ItemTemplateId { get; }
    string DataTag { get; }
    bool AutoBind { get; set; }
    AjaxDataSource DataSource { get; }
}
