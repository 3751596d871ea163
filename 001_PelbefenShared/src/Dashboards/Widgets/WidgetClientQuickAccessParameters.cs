/*
 * Carries the same button texts, colours and switches as WidgetClientQuickAccessData, plus
 * ButtonsCount, which works out from the switches how many buttons are enabled.
 */
using Newtonsoft.Json;
using System.ComponentModel;
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetClientQuickAccessParameters : WidgetParameters
    {
        public string MainText { get; set; }
        public string IssueText { get; set; }
        public string IssueButtonText { get; set; }
        public string IssueColor { get; set; }
        /// <summary>
        /// Json.NET populates true when this key is missing from the JSON, but an instance built in
        /// code starts false.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
        public bool IsIssueEnabled { get; set; }


        public string RequestText { get; set; }
        public string RequestButtonText { get; set; }
        public string RequestColor { get; set; }
        public bool IsRequestEnabled { get; set; }
        public string KnowledgeBaseText { get; set; }
        public string KnowledgeBaseButtonText { get; set; }
        public string KnowledgeBaseColor { get; set; }
        public bool IsKnowledgeBaseEnabled { get; set; }
        public string BackgorundImageFileName { get; set; }
        public string ReservationText { get; set; }
        public string ReservationButtonText { get; set; }
        public string ReservationColor { get; set; }
        public bool IsReservationEnabled { get; set; }
        public string ChangeText { get; set; }
        public string ChangeButtonText { get; set; }
        public string ChangeColor { get; set; }
        public bool IsChangeEnabled { get; set; }
        /// <summary>
        /// Adds one for each of the five Is*Enabled flags that is true, so the result runs from 0
        /// to 5 and is recomputed on every read. For example, JSON with IsKnowledgeBaseEnabled true
        /// and no IsIssueEnabled key deserializes to issue true and knowledge base true, which
        /// gives 2.
        /// </summary>
        public int ButtonsCount 
        { 
            get 
            {
                var result = 0;

                if (IsIssueEnabled)
                {
                    result++;
                }

                if (IsRequestEnabled)
                {
                    result++;
                }

                if (IsReservationEnabled)
                {
                    result++;
                }

                if (IsKnowledgeBaseEnabled)
                {
                    result++;
                }

                if (IsChangeEnabled)
                {
                    result++;
                }



                return result;
            }
        }
    }
}
