/*
 * Settings for the form designer view: the parent and parent attribute, the attributes and tabs
 * being edited, the save return and preview URIs, toolbar and add-attribute visibility, and the
 * attribute alignment type.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Core.Forms
{
	public class FormDesignerVM
	{
		public Guid? ParentId { get; set; }
		public Guid? ParentAttributeId { get; set; }
		public List<FormAttributeVM> Attributes { get; set; }
		public List<FormAttributeTabVM> Tabs { get; set; }
		public string AttributesControllerName { get; set; }
		public string SaveReturnUri { get; set; }
		public string PreviewUri { get; set; }
		public bool HideToolbar { get; set; }
		public bool HideBtAddAttribute { get; set; }
		public int AttributeAlignmentType { get; set; }
	}
}
