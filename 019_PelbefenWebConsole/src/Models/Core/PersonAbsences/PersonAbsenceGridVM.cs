/*
 * Defines the grid of person absences, loaded through an Ajax data source. Its columns are
 * produced lazily, in the order they are yielded.
 */
namespace Pelbefen.Web.Console.Models.Core.PersonAbsences
{
    using Pelbefen.Web.Console.Models.Common;
    using System.Collections.Generic;
    using Views.Shared.Components.HorizonGrid;

    public class PersonAbsenceGridVM : GridReportVM<PersonAbsenceVM>
    {
        public PersonAbsenceGridVM() : base("PersonAbsences") { }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "PersonAbsences");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Person.FullName").Titled("Person");
            // The type column binds to the type's id and relies on absenceTypeTemplate to render
            // it.
            yield return new GridDataColumn("AbsenceType.Id").Template("absenceTypeTemplate").Titled("Absence type");
            yield return new GridDataColumn("AbsenceStart").Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn("AbsenceEnd").Format(GridDataColumnFormat.ShortDate);
            // Substitute is nullable on PersonAbsenceVM, and this column renders through
            // nullableRefTemplate.
            yield return new GridDataColumn("Substitute.FullName").Titled("Substitute").Template("nullableRefTemplate");
            yield return new GridDataColumn("Comment");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
