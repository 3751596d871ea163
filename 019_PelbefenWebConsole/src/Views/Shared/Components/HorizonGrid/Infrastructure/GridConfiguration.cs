/*
 * Describes a saved grid layout as JSON: a list of columns, each with a field name, hidden flag,
 * width kept as a string and a CRUD-column flag, under lowercase JSON names.
 */
namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure;

using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GridConfiguration
{
    [JsonProperty("columns")]
    public List<ColumnConfiguration> Columns { get; set; }
}

public class ColumnConfiguration
{
    [JsonProperty("field")]
    public string Field { get; set; }

    [JsonProperty("hidden")]
    public bool Hidden { get; set; }

    [JsonProperty("width")]
    public string Width { get; set; }

    [JsonProperty("crudColumn")]
    public bool CrudColumn { get; set; }
}
