/*
 * Abstract base for kanban reports over items of type T: subclasses supply the category and card
 * columns, and the base keeps the data sources, filter, key, lock and edit flags and the view
 * definitions the user can pick from.
 */
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Common
{
    public abstract class KanbanVM<T> : IKanbanReport where T : class
    {
        public abstract IEnumerable<GridColumn> GetCategoryColumns();
        public abstract IEnumerable<GridColumn> GetColumns();
        public virtual GridDataSource DataSource { get; set; }
        public virtual GridDataSource ColumnDataSource { get; set; }

        public IFilter Filter { get; set; }
        public string Key { get; set; }

        /// <summary>
        /// Every item returned by GetCategoryColumns must be a GridForeignColumn, or enumerating
        /// this throws.
        /// </summary>
        public IEnumerable<GridForeignColumn> CategoryColumns => GetCategoryColumns().Cast<GridForeignColumn>();
        public IEnumerable<GridColumn> Columns => GetColumns();
        public Type DataType => typeof(T);
        public bool Editable { get; set; } = true;
        public bool Unlocked { get; set; }
        public Guid? SelectedViewDefinitionId { get; set; }
        public UIViewDefinitionVM SelectedViewDefinition { get; set; }
        public List<UIViewDefinitionVM> AvalaibleViewDefinitions { get; set; } = new();

        public bool Maximize {  get; set; }
        public virtual void SelectViewDefinition(Guid? id)
        {
            SelectedViewDefinitionId = id;
            // An id with no match leaves SelectedViewDefinition null while the id itself is still
            // stored.
            SelectedViewDefinition = AvalaibleViewDefinitions?.FirstOrDefault(v => v.Id == id);
        }

        public string HorizonFilters { get; set; }


        /// <summary>
        /// A setting in the first UI configuration of the selected view wins; only when it gives no
        /// answer does the column's own Hidden flag count. Example: the view says false and the
        /// column says hidden, so the result is false.
        /// </summary>
        public bool IsColumnHidden(string name)
        {
            bool? hidden = SelectedViewDefinition?.UIConfigurations?.FirstOrDefault()?.IsColumnHidden(name);

            bool columnHidden = GetColumns().OfType<GridDataColumn>().Any(c => c.Name == name && c.Hidden == true);

            if ((hidden.HasValue && hidden.Value) || (!hidden.HasValue && columnHidden))
            {
                return true;
            }

            return false;
        }

        public GridDataSource GroupingKey { get; set; }
    }
}
