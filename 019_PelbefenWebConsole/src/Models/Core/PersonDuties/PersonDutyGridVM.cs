/*
 * Defines the grid of person duties, loaded through an Ajax data source. It shows the person, the
 * duty start and end as short dates, the comment, and update and delete actions.
 */
namespace Pelbefen.Web.Console.Models.Core.PersonDuties
{
    using Pelbefen.Web.Console.Models.Common;
    using System.Collections.Generic;
    using Views.Shared.Components.HorizonGrid;

    public class PersonDutyGridVM : GridReportVM<PersonDutyVM>
    {
        public PersonDutyGridVM() : base("PersonDuties") { }
        
                public override GridDataSource DataSource => new AjaxGridDataSource("All", "PersonDuties");
        
        public override IEnumerable<GridColumn> GetColumns()
        {
            // The person column binds to the nested Person.FullName path and is retitled Person.
            yield return new GridDataColumn("Person.FullName").Titled("Person");
            yield return new GridDataColumn("DutyStart").Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn("DutyEnd").Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn("Comment");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
