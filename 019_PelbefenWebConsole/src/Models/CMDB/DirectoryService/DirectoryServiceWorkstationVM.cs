/*
 * Defines the grid of directory-service workstations and the row model it displays. The grid
 * yields its columns in display order. When a saved view is selected, it adds route flags so the
 * data request also loads the organizational structure or the managing person, but only when the
 * column showing that object is visible. Rows hold those related objects as nested models, which
 * the columns read through dotted property paths.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DirectoryService
{
    /// <summary>   
    /// Represents a grid specifically for DirectoryServices
    /// </summary>
    public class DirectoryServiceWorkstationsGridVM : GridReportVM<DirectoryServiceWorkstationVM>
    {
        /// <summary>
        /// Backing store for DataSource; stays null until the getter first runs.
        /// </summary>
        private AjaxGridDataSource dataSource;

        public DirectoryServiceWorkstationsGridVM() : base(key: "GridDirectoryServiceWorkstations") { }

        /// <summary>
        /// DataSource property
        /// </summary>
        public override GridDataSource DataSource
        {
            get
            {
                // Created on first access and then reused, so route values added in
                // SelectViewDefinition stay on the same object the grid later reads.
                return dataSource ??= new AjaxGridDataSource("All", "DirectoryServiceWorkstations", null);
            }
        }

        /// <summary>
        /// Columns of the grid
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("DNSName");
            yield return new GridDataColumn("Description");
            // Dotted paths such as OrganizationalStructure.Name read nested properties of the row
            // model. Both organizational-structure columns use nullableRefTemplate for a
            // referenced object that may be empty.
            yield return new GridDataColumn("OrganizationalStructure.Name")
                                .Template("nullableRefTemplate")
                                .Titled("Organizational structure");
            // Hidden by default. It does not affect the route flags, which look only at the Name
            // column.
            yield return new GridDataColumn("OrganizationalStructure.FullPathName")
                                .Hide()
                                .Template("nullableRefTemplate")
                                .Titled("Organizational structure - full path");
            // The visibility of this column alone decides whether includeManagedBy is sent.
            yield return new GridDataColumn("ManagedBy.FullName")
                                .Titled("Managed by")
                                .Template("managedByPersonFullNameLinkTemplate");
            yield return new GridDataColumn("LastLogon")
                                .Format(GridDataColumnFormat.ShortDate);
            yield return new GridDataColumn("OperatingSystem");
            yield return new GridDataColumn("OperatingSystemVersion");
        }

        /// <summary>
        /// Calls the base first, so the hidden-column checks see whatever state the selected view
        /// has set. Example: a view that hides ManagedBy.FullName but shows
        /// OrganizationalStructure.Name adds only includeOrganizationalStructure=true. Nothing here
        /// removes a flag once it has been added.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);

            if (!IsColumnHidden("OrganizationalStructure.Name"))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeOrganizationalStructure", true);
            }

            if (!IsColumnHidden("ManagedBy.FullName"))
            {
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeManagedBy", true);
            }
        }
    }

    public class DirectoryServiceWorkstationVM
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Name or full name (CN)
        /// </summary>
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "DNS Name")]
        public string DNSName { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Organizational structure")]
        public OrganizationalStructureVM OrganizationalStructure { get; set; }

        public PersonVM ManagedBy { get; set; }

        [Display(Name = "Last logon")]
        public DateTime? LastLogon { get; set; }

        [Display(Name = "Operating system")]
        public string OperatingSystem { get; set; }

        [Display(Name = "Operating system - version")]
        public string OperatingSystemVersion { get; set; }

        public DirectoryServiceWorkstationVM()
        {
            // OrganizationalStructure starts as an empty object so its nested paths have a target;
            // ManagedBy is left null.
            OrganizationalStructure = new OrganizationalStructureVM();
        }
    }
}
