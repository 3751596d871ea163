/*
 * Abstract base for every widget's parameters, with helpers that create the right subclass for a
 * widget type name and fill it from JSON. An instance from CreateForWidget carries the defaults
 * set by its constructor, and AssignParametrs then overlays saved JSON on it. MVC binding of this
 * abstract type is handed to AbstractModelBinder.
 */
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.Console.Helpers;
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Flurl;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class WidgetParametersVM
    {
        /// <summary>
        /// Returns the full runtime type name of the subclass. It is kept out of JSON, so it is
        /// neither written into stored parameters nor read back from them.
        /// </summary>
        [JsonIgnore]
        public string Type { get { return this.GetType().ToString(); } }


        public static WidgetParametersVM CreateForWidget(string name)
        {
            // Names must match exactly, case included. IssuesListWidget and ClientIssuesListWidget
            // share one class. IssueDetailsPanelWidget gets the base panel class with its
            // PanelType left at the enum default. Any other name throws an ArgumentException with
            // no message.
            switch (name)
            {
                case "CounterWidget":
                    return new WidgetCounterParametersVM();
                case "AnnouncementWidget":
                    return new WidgetAnnouncementParametersVM();
                case "ServicedeskNavigationPanelWidget":
                    return new WidgetServicedeskNavigationPanelParametersVM();
                case "IssueCategoryQuickAccessNavigationPanelWidget":
                    return new WidgetIssueCategoryQuickAccessNavigationPanelParametersVM();
                case "ReportWidget":
                    return new WidgetReportParametersVM();
                case "NavigationButtonWidget":
                    return new WidgetNavigationButtonParametersVM();
                case "ClientQuickAccessWidget":
                    return new WidgetClientQuickAccessParametersVM();
                case "KnowledgeBasePostsWidget":
                    return new WidgetKnowledgeBasePostsParametersVM();
                case "IssuesListWidget":
                    return new WidgetIssuesListParametersVM();
                case "ClientIssuesListWidget":
                    return new WidgetIssuesListParametersVM();
                case "IssueApprovalListWidget":
                    return new WidgetApprovalListParametersVM();
                case "AssetManagementNavigationPanelWidget":
                    return new WidgetAssetManagementNavigationPanelParametersVM();
                case "CreateIssueButtonWidget":
                    return new WidgetCreateIssueButtonParametersVM();
                case "MobileDeviceNavigationPanelWidget":
                    return new WidgetMobileDeviceNavigationPanelParametersVM();
                case "ReservationsCalendarWidget":
                    return new WidgetReservationsCalendarParametersVM();
                case "IssueDetailsPanelWidget":
                    return new WidgetIssueDetailsPanelParametersVM();
                case "ClientShortcutsWidget":
                    return new WidgetClientShortcutsParametersVM();
                case "FavouriteKnowledgeBasePostsWidget":
                    return new WidgetFavouriteKnowledgeBasePostsParametersVM();
                case "IssuesGlobalSearch":
                    return new WidgetIssuesGlobalSearchParametersVM();
                case "PersonDutyWidget":
                    return new WidgetPersonDutyParametersVM();
                default:
                    throw new ArgumentException();
            }
        }

        public static void AssignParametrs<TParam>(TParam parameters, string parametersJson) where TParam : WidgetParametersVM
        {
            // Only keys present in the JSON are written onto the runtime subclass, so absent keys
            // keep their constructor defaults. For example, a new
            // WidgetCreateIssueButtonParametersVM populated with {"Color":"000000"} changes only
            // Color and keeps its Text, ButtonText and IssueTypeId.
            JsonConvert.PopulateObject(parametersJson, parameters);
        }
    }
}
