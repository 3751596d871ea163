/*
 * Parameters for the create issue button widget. The constructor sets fixed text, button text and
 * color literals, and it preselects IssueTypeCode.Incident as the issue type until a later value
 * replaces it.
 */
using Pelbefen.Shared;

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetCreateIssueButtonParametersVM: WidgetParametersVM
    {
        public WidgetCreateIssueButtonParametersVM()
        {
            this.Text = "Masz problem? Zgłoś go, a postaramy się jak najszybciej Ci pomóc...";
            this.ButtonText = "Dodaj zgłoszenie";
            this.Color = "CD853F";
            // IssueTypeCode.Incident is used here as a Guid, which matches the type of
            // IssueTypeId.
            this.IssueTypeId = IssueTypeCode.Incident;
        }

        public string Text { get; set; }

        public string ButtonText { get; set; }

        public string Color { get; set; }

        public Guid IssueTypeId { get; set; }
    }
}
