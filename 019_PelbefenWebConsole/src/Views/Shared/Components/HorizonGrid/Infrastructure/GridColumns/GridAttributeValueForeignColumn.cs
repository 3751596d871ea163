/*
 * Builds a hidden lookup column for one attribute value from a SelectList, named like
 * GridAttributeValueColumn, with multi-value filtering switched on. Multi-select controls get the
 * multi-value template; otherwise the data type picks the template, and unmapped types are left
 * with none. OfType is not called, so the value type comes from the report's row type.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;

public class GridAttributeValueForeignColumn : GridForeignColumn
{
    public GridAttributeValueForeignColumn(AttributeDefinitionDto attributeDefinnition, SelectList avalaibleValues, string namePrefix = "", string labelPrefix = "")
        : base(string.Concat(namePrefix, "Values.", attributeDefinnition.Name), avalaibleValues)
    {
        Hide();

        Multi();

        Titled(labelPrefix + attributeDefinnition.LabelTranslated);

        if (attributeDefinnition.ControlType == AttributeControlType.MultiSelect)
        {
            Template(attributeDefinnition.ControlType);
        }
        else
        {
            Template(attributeDefinnition.DataType);
        }
    }
}
