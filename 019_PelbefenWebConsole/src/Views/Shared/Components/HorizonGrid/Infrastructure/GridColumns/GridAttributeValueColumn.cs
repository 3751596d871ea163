/*
 * Builds a hidden grid column for one attribute value, named namePrefix + "Values." + the
 * attribute name, so prefix "Item." and name "Cost" give "Item.Values.Cost". The title, value
 * type, display template and number format all come from the attribute definition. When picking
 * the template, control type takes priority over data type.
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

public class GridAttributeValueColumn : GridDataColumn
{
    public GridAttributeValueColumn(AttributeDefinitionDto attributeDefinnition, string namePrefix = "", string labelPrefix = "") 
        : base(string.Concat(namePrefix, "Values.", attributeDefinnition.Name))
    {
        Hide();

        Titled(labelPrefix + attributeDefinnition.LabelTranslated);
        OfType(attributeDefinnition.DataType);

        ControlOptionsVM controlOptions = null;

        // Malformed ControlOptions JSON makes JsonConvert throw, so the whole column construction
        // fails.
        if (!string.IsNullOrEmpty(attributeDefinnition.ControlOptions))
        {
            controlOptions = JsonConvert.DeserializeObject<ControlOptionsVM>(attributeDefinnition.ControlOptions);
        }

        // A Date control on a Numeric attribute gets the date template and no number format.
        if (attributeDefinnition.ControlType == AttributeControlType.MultiLineText
            || attributeDefinnition.ControlType is AttributeControlType.MultiSelect
            || attributeDefinnition.ControlType == AttributeControlType.Date
            || attributeDefinnition.ControlType == AttributeControlType.Time
            || attributeDefinnition.ControlType == AttributeControlType.DateTime)
        {
            Template(attributeDefinnition.ControlType);
        }
        else if (attributeDefinnition.DataType == AttributeDataType.Numeric)
        {
            Template(attributeDefinnition.DataType);
            // The DecimalPoint option wins; DataFormat is used when the options are missing or
            // give null.
            Format(controlOptions?.DecimalPoint ?? attributeDefinnition.DataFormat);
        }
        else if (attributeDefinnition.DataType == AttributeDataType.Decimal)
        {
            Template(attributeDefinnition.DataType);
            Format(controlOptions?.DecimalPoint ?? attributeDefinnition.DataFormat);

            if (!string.IsNullOrEmpty(attributeDefinnition.Currency))
            {
                // Re-titles the column with the currency in brackets, for example "Price [EUR]".
                Titled(labelPrefix + attributeDefinnition.LabelTranslated + $" [{attributeDefinnition.Currency}]");
            }
        }
        else if (attributeDefinnition.DataType == AttributeDataType.Bit)
        {
            // Bit maps to the checkbox-style BitTemplate through Template(AttributeDataType).
            Template(attributeDefinnition.DataType);
        }
        else
        {
            // fallback as with lots of undefined components templates it will result in just blank grid.
            Template("nullableRefTemplate");
        }
    }
}
