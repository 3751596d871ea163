/*
 * Builds a toolbar model for a grid report. It reads the report's key, selected view definition id
 * and available view definitions once at construction, alongside a caller-given view type and an
 * optional parameter name.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models
{
    public class ViewDefinitionToolbarVM
    {
        /// <summary>
        /// gridReport is dereferenced at once, so it must not be null; SelectedViewDefinition holds
        /// a copied Guid? and does not follow later changes on the report.
        /// </summary>
        public ViewDefinitionToolbarVM(IReport gridReport, UIViewType viewType, string selectedViewDefinitionParameterName = null)
        {
            this.Report = gridReport;
            this.GridName = gridReport.Key;
            this.ViewType = viewType;
            this.SelectedViewDefinition = gridReport.SelectedViewDefinitionId;
            this.SelectedViewDefinitionParameterName = selectedViewDefinitionParameterName;
            this.AvalaibleViewDefinitions = gridReport.AvalaibleViewDefinitions;
        }
        public IReport Report { get; }
        public string GridName { get; set; }
        public UIViewType ViewType { get; set; }
        public Guid? SelectedViewDefinition { get; set; }
        public String SelectedViewDefinitionParameterName { get; set; }
        public List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; }
    }
}
