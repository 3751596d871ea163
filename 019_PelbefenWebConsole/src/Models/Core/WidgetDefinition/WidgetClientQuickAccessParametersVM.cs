/*
 * Parameters for the client quick access widget. It holds a main text, five tiles (issue, request,
 * knowledge base, reservation and change) and a background image file name. Each tile has a text,
 * a button text, a color and an enabled flag. The constructor fills every text, color and file
 * name with fixed literals rather than localized ones, and it enables only the issue and knowledge
 * base tiles.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetClientQuickAccessParametersVM: WidgetParametersVM
    {
        public WidgetClientQuickAccessParametersVM()
        {
            this.MainText = "Jak możemy Ci pomóc?";

            this.IssueText = "Masz problem? Zgłoś go, a postaramy się jak najszybciej Ci pomóc...";
            this.IssueButtonText = "Nowe zgłoszenie";
            // Each color is a six-character literal with no leading #.
            this.IssueColor = "CD853F";

            // Request, reservation and change start with an empty text, unlike issue and knowledge
            // base, although their button texts are set.
            this.RequestText = "";
            this.RequestButtonText = "Usługa";
            this.RequestColor = "5C9775";

            this.KnowledgeBaseText = "Zebraliśmy odpowiedzi na najczęstsze pytania, znajdź rozwiązanie swojego problemu...";
            this.KnowledgeBaseButtonText = "Baza wiedzy";
            this.KnowledgeBaseColor = "2B60DE";
            // The issue tile is enabled further down. Request, reservation and change keep the
            // bool default of false until they are set.
            this.IsKnowledgeBaseEnabled = true;

            this.ReservationText = "";
            this.ReservationButtonText = "Rezerwacja";
            this.ReservationColor = "7EE5E2";

            this.ChangeText = "";
            this.ChangeButtonText = "Zmiana";
            this.ChangeColor = "7EE5E2";

            // Only the file name is stored; no path is set here.
            this.BackgorundImageFileName = "clientquickaccess_bg.jpg";
            this.IsIssueEnabled = true;
        }

        [Display(Name = "Main text")]
        public string MainText { get; set; }

        [Display(Name = "Issue text")]
        public string IssueText { get; set; }

        [Display(Name = "Issue button text")]
        public string IssueButtonText { get; set; }

        [Display(Name = "Issue color")]
        public string IssueColor { get; set; }
        /// <summary>
        /// Set to true in the constructor.
        /// </summary>
        public bool IsIssueEnabled { get; set; }

        [Display(Name = "Request text")]
        public string RequestText { get; set; }

        [Display(Name = "Request button text")]
        public string RequestButtonText { get; set; }

        [Display(Name = "Request color")]
        public string RequestColor { get; set; }
        /// <summary>
        /// Not set by the constructor, so it is false unless assigned.
        /// </summary>
        public bool IsRequestEnabled { get; set; }

        [Display(Name = "Knowledgebase text")]
        public string KnowledgeBaseText { get; set; }

        [Display(Name = "Knowledgebase button text")]
        public string KnowledgeBaseButtonText { get; set; }

        [Display(Name = "Knowledgebase color")]
        public string KnowledgeBaseColor { get; set; }
        public bool IsKnowledgeBaseEnabled { get; set; }

        [Display(Name = "Reservation text")]
        public string ReservationText { get; set; }

        [Display(Name = "Reservation button text")]
        public string ReservationButtonText { get; set; }

        [Display(Name = "Reservation color")]
        public string ReservationColor { get; set; }
        public bool IsReservationEnabled { get; set; }

        [Display(Name = "Change text")]
        public string ChangeText { get; set; }

        [Display(Name = "Change button text")]
        public string ChangeButtonText { get; set; }

        [Display(Name = "Change color")]
        public string ChangeColor { get; set; }
        public bool IsChangeEnabled { get; set; }

        [Display(Name = "Background image file name")]
        public string BackgorundImageFileName { get; set; }
    }
}
