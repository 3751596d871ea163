/*
 * Modal content for previewing a form with the FormDefinitions/FormPreview view. Attributes starts
 * as an empty list, Tabs stays null until set, and TabsAvailable is set apart from Tabs.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
    public class FormPreviewVM : ModalContentVM
    {
        public List<FormAttributeValueVM> Attributes { get; set; } = new List<FormAttributeValueVM>();
        public FormPreviewVM() : base("FormDefinitions/FormPreview")
        {
        }
		public int AttributeAlignmentType { get; set; }
		public List<FormAttributeTabVM> Tabs { get; set; }

		public bool TabsAvailable { get; set; }
	}
}
