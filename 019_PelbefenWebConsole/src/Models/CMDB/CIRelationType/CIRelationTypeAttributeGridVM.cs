/*
 * Defines the grid of attribute definitions linked to one CI relation type. It shows name and data
 * type with a delete column and loads its rows by Ajax using the stored relation type id.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeAttributeGridVM : GridReportVM<AttributeDefinitionVM>
    {
        private Guid? ciRelationTypeId;

        public CIRelationTypeAttributeGridVM(Guid? ciRelationTypeId) : base("GridCIRelationTypeAttributes")
        {
            this.ciRelationTypeId = ciRelationTypeId;
        }
        /// <summary>
        /// A new data source is built on each read. It passes ciRelationTypeId, which may be null,
        /// as the only parameter.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("AllAttributes", "CIRelationTypes", new { ciRelationTypeId = ciRelationTypeId }, "");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            // DataTypeDisplayName is computed from DataTypeId and the localizer, so filtering is
            // turned off for this column.
            yield return new GridDataColumn("DataTypeDisplayName").Filterable(false);
            yield return new GridCrudColumn(GridCrudAction.Delete);
        }
    }
}
