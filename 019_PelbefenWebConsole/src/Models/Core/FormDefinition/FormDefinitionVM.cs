/*
 * Row and view model for one form definition, filled from a FormDefinitionDto. The five issue
 * flags are not stored on the DTO but derived from its numeric Type, and each matches a different
 * value, so at most one of them is true.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.FormDefinition;

namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
	public class FormDefinitionVM : IPelbefenCloneable
	{
		public Guid Id { get; set; }

		[Display(Name = "Name")]
		public string Name { get; set; }

		[Display(Name = "Workflow form")]
		public bool IsWorkflowForm { get; set; }

		[Display(Name = "Closing form")]
		public bool IsIssueClosingForm { get; set; }

		[Display(Name = "Resuming form")]
		public bool IsIssueResumingForm { get; set; }

		[Display(Name = "Confirmation form")]
		public bool IsIssueConfirmationForm { get; set; }

		[Display(Name = "Questionnaire form")]
		public bool IsIssueQuestionnaireForm { get; set; }

		[Display(Name = "Change form")]
		public bool IsIssueChangeForm { get; set; }

		[Display(Name = "Default")]
		public bool Default { get; set; }

		[Display(Name = "Agent")]
		public bool Agent { get; set; }

		[Display(Name = "User")]
		public bool User { get; set; }

		[Display(Name = "Form type")]
		public int Type { get; set; }

		[Display(Name = "Attribute alignment type")]
		public int AttributeAlignmentType { get; set; }

		public FormDefinitionVM()
		{

		}

		/// <summary>
		/// For example, f.Type 8 sets IsIssueQuestionnaireForm true and the other four issue flags
		/// false, and a Type outside 1, 2, 8, 9 and 13 leaves all five false. IsWorkflowForm is
		/// copied from the DTO and is not tied to Type.
		/// </summary>
		public FormDefinitionVM(FormDefinitionDto f)
		{
			Id = f.Id;
			Name = f.Name;
			IsWorkflowForm = f.IsWorkflowForm;
			IsIssueClosingForm = f.Type == 1;
			IsIssueResumingForm = f.Type == 13;
			IsIssueConfirmationForm = f.Type == 2;
			IsIssueQuestionnaireForm = f.Type == 8;
			IsIssueChangeForm = f.Type == 9;
			Default = f.Default;
			Agent = f.Agent;
			User = f.User;
			Type = f.Type;
			AttributeAlignmentType = f.AttributeAlignmentType;
		}
	}
}
