/*
 * Knowledge base posts widget parameters: the knowledge base to list, which is Guid.Empty until
 * one is chosen.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetKnowledgeBasePostsParametersVM : WidgetParametersVM
    {
        [Display(Name = "Knowledge base")]
        public Guid KnowledgeBaseId { get; set; }
    }
}
