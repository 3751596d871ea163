/*
 * Lets a form spread attribute values over tabs, tracking the tab list, the values, the selected
 * tab number and an optional alignment.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface IAttributeTabsForm
    {
        int? AttributeAlignmentType { get; set; }
        int SelectedTabNum { get; set; }
        List<FormAttributeTabVM> Tabs { get; set; }
        List<FormAttributeValueVM> Attributes { get; set; }
    }
}
