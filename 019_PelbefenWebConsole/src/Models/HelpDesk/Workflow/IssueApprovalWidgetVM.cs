/*
 * Flattens an approval widget DTO into a view model one field at a time. The parameterless
 * constructor leaves every field at its default for binding or deserialization.
 */
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class IssueApprovalWidgetVM
    {
        public Guid Id { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? IssueId { get; set; }
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueTypeCode { get; set; }
        public string IssueReporterFullName { get; set; }
        public string IssueServiceRecipientFullName { get; set; }
        public string IssueSubject { get; set; }
        public string IssueNumber { get; set; }
        public string IssueCategoryName { get; set; }
        public string IssueStatusName { get; set; }
        public string WorkflowStageName { get; set; }
        public List<string> ConfigurationItems { get; set; }
        public List<string> Assets { get; set; }
        public IssueApprovalWidgetVM()
        {

        }
        /// <summary>
        /// Copies each DTO value as it is, without the splitting or translation that
        /// IssueApprovalVM performs. ConfigurationItems and Assets take the DTO's list objects, so
        /// a change to either list is seen through both the DTO and this model.
        /// </summary>
        public IssueApprovalWidgetVM(IssueApprovalWidgetDto dto)
        {
            Id = dto.Id;
            CreatedDate = dto.CreatedDate;
            IssueId = dto.IssueId;
            IssueTypeId = dto.IssueTypeId;
            IssueTypeCode = dto.IssueTypeCode;
            IssueReporterFullName = dto.IssueReporterFullName;
            IssueServiceRecipientFullName = dto.IssueServiceRecipientFullName;
            IssueSubject = dto.IssueSubject;
            IssueNumber = dto.IssueNumber;
            IssueCategoryName = dto.IssueCategoryName;
            IssueStatusName = dto.IssueStatusName;
            WorkflowStageName = dto.WorkflowStageName;
            ConfigurationItems = dto.ConfigurationItems;
            Assets = dto.Assets;
        }
    }
}
