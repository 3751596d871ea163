/*
 * Abstract base that stores the state a tree view report exposes through ITreeViewReport: data
 * source, edit and lock flags, key, filter string, data type and view definitions.
 */
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Common
{
    public abstract class TreeViewVM<T> : ITreeViewReport where T : class
    {
        public GridDataSource DataSource { get; set; }
        public bool Editable { get; set; }
        public bool Unlocked { get; set; }
        public string Key { get; set; }
        public Guid? SelectedViewDefinitionId { get; set; }
        /// <summary>
        /// This has no initializer, so the list is null until a caller assigns it.
        /// </summary>
        public List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; set; }
        public UIViewDefinitionVM SelectedViewDefinition { get; set; }
        public string HorizonFilters { get; set; }
        public Type DataType { get; set; }
        public void SelectViewDefinition(Guid? id)
        {
           
        }
    }
}
