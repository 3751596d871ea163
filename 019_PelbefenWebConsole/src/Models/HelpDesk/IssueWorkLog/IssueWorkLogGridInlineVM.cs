/*
 * Carries one work log row for an inline grid of issue work logs. It joins the log's own values
 * (who worked, when, how long, billed time, type) with the issue and reporter context. The DTO
 * constructor copies every property one to one, so the row holds exactly what the DTO delivered.
 * The parameterless constructor leaves every value at its default for callers that fill the
 * properties themselves. The Display names supply the column and label captions.
 */
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog
{
    public class IssueWorkLogGridInlineVM
	{
		public IssueWorkLogGridInlineVM()
		{
		}
		/// <summary>
		/// Copies each DTO value into the property of the same name with no conversion. A null dto
		/// throws on the first read. A property added to the class stays at its default until an
		/// assignment is added here.
		/// </summary>
		public IssueWorkLogGridInlineVM(IssueWorkLogGridInlineDto dto)
		{
			this.Id = dto.Id;
			this.PersonId = dto.PersonId;
			this.IssueId = dto.IssueId;
			this.FullName = dto.FullName;
			this.IssueNumber = dto.IssueNumber;
			this.IssueSubject = dto.IssueSubject;
			this.CommunicationChannel = dto.CommunicationChannel;
			this.IssueCategory = dto.IssueCategory;
			this.IssueCategoryFullPath = dto.IssueCategoryFullPath;
			// CreatedAt, captioned "Created at", is a separate value from CreatedDate, which the
			// captions tie to the issue together with ClosedDate.
			this.CreatedAt = dto.CreatedAt;
			this.WorkDate = dto.WorkDate;
			this.WorkTime = dto.WorkTime;
			this.WorkTimeToBilling = dto.WorkTimeToBilling;
			this.Description = dto.Description;
			this.WorklogTypeId = dto.WorklogTypeId;
			this.CreatedDate = dto.CreatedDate;
			this.ClosedDate = dto.ClosedDate;
			this.ReporterOrganization = dto.ReporterOrganization;
			this.ReporterOrganizationalStructure = dto.ReporterOrganizationalStructure;
			this.ReporterLocationStructure = dto.ReporterLocationStructure;
			this.ReporterLocation = dto.ReporterLocation;
			this.ReporterDepartment = dto.ReporterDepartment;
			this.ReporterCompany = dto.ReporterCompany;
			this.ReporterCostCenter = dto.ReporterCostCenter;
			this.ConfigurationItemsFormatted = dto.ConfigurationItemsFormatted;
			this.OrganizationContractBillingRateUnitMultiplierId = dto.OrganizationContractBillingRateUnitMultiplierId;
		}
		public Guid Id { get; set; }

		public Guid? PersonId { get; set; }

		public Guid? IssueId { get; set; }

		[Display(Name = "Full name")]
		public string? FullName { get; set; }

		[Display(Name = "Issue number")]
		public string? IssueNumber { get; set; }

		[Display(Name = "Issue subject")]
		public string? IssueSubject { get; set; }

		[Display(Name = "Communication channel")]
		public string CommunicationChannel { get; set; }

		[Display(Name = "Issue category")]
		public string IssueCategory { get; set; }

		[Display(Name = "Issue category - full path")]
		public string IssueCategoryFullPath { get; set; }

		[Display(Name = "Created at")]
		public DateTime? CreatedAt { get; set; }

		[Display(Name = "Work date")]
		public DateTime? WorkDate { get; set; }

		/// <summary>
		/// WorkTime and WorkTimeToBilling are separate nullable integers, so the billed amount can
		/// differ from the recorded time or be absent.
		/// </summary>
		[Display(Name = "Work time")]
		public int? WorkTime { get; set; }

		[Display(Name = "Work time to billing")]
		public int? WorkTimeToBilling { get; set; }

		[Display(Name = "Description")]
		public string? Description { get; set; }

		/// <summary>
		/// The row holds only the identifier of the work log type and of the billing multiplier
		/// below, and carries no name for either.
		/// </summary>
		[Display(Name = "Worklog type")]
		public Guid? WorklogTypeId { get; set; }

		[Display(Name = "Issue created date")]
		public DateTime? CreatedDate { get; set; }

		[Display(Name = "Issue closed date")]
		public DateTime? ClosedDate { get; set; }

		[Display(Name = "Reporter organization")]
		public string? ReporterOrganization { get; set; }

		[Display(Name = "Reporter organizational structure")]
		public string? ReporterOrganizationalStructure { get; set; }

		[Display(Name = "Reporter location structure")]
		public string? ReporterLocationStructure { get; set; }

		[Display(Name = "Reporter location")]
		public string? ReporterLocation { get; set; }

		[Display(Name = "Reporter department")]
		public string? ReporterDepartment { get; set; }

		[Display(Name = "Reporter company")]
		public string? ReporterCompany { get; set; }

		[Display(Name = "Reporter cost center")]
		public string? ReporterCostCenter { get; set; }

		[Display(Name = "Configuration items")]
		public string? ConfigurationItemsFormatted { get; set; }

		[Display(Name = "Work time to billing multiplier")]
		public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
	}
}
