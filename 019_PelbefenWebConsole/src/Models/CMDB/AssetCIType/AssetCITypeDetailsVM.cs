/*
 * Holds the data for a CI type details page: the type itself, a grid of permitted CI relations,
 * the form's attribute tabs and attributes, and an attribute alignment setting kept as an int.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.AssetCIType
{
    public class AssetCITypeDetailsVM
    {
        public Guid FormId { get; set; }

        public AssetCITypeVM AssetCIType { get; set; }

        public Views.Shared.Components.HorizonGrid.IGridReport CIRelationPermitGrid { get; set; }

        public List<FormAttributeTabVM> Tabs { get; set; }
        public List<FormAttributeVM> Attributes { get; set; }
        public int AttributeAlignmentType { get; set; }
    }
}
