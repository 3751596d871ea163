/*
 * Works out which attribute field set off an issue form update by taking an index from between
 * brackets in the change-field name and looking it up in the form's attribute list. Two flags
 * built on that lookup tell whether the attribute is the issue reporter or the issue access
 * permissions type. Each flag is worked out on its first read and then kept for the life of the
 * instance.
 */
using Kendo.Mvc.Extensions;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using System;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueFormServiceVMBase
    {
        protected ApiContext context;
        protected IStringLocalizer<IssuesController> localizer;
        protected IssueFormVM vm;
        protected string changeField;
        /// <summary>
        /// Null means not yet worked out; the getters fill these once and never reset them, so
        /// later edits to vm or changeField are not seen.
        /// </summary>
        protected bool? issueReporterChanged;
        protected bool? issueAccessPermissionsTypeChanged;
        protected Guid? loggedPersonId;
        public IssueFormServiceVMBase(IssueFormVM vm, ApiContext context, IStringLocalizer<IssuesController> localizer, string changeField, Guid? loggedPersonId)
        {
            this.vm = vm;
            this.context = context;
            this.localizer = localizer;
            this.changeField = changeField;
            this.loggedPersonId = loggedPersonId;
        }
        public bool IssueReporterChanged
        {
            get
            {
                if (issueReporterChanged == null)
                {
                    issueReporterChanged = CheckIssueReporterChanged();
                }
                return (bool)issueReporterChanged;
            }
        }
        protected bool CheckIssueReporterChanged()
        {
            FormAttributeValueVM? changedAttribute = GetChangeFieldFormAttribute();
            if (changedAttribute == null)
                return false;
            // If Attribute is missing, the null-conditional comparison is false, so the flag comes
            // out false instead of throwing.
            if (changedAttribute.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueReporter)
                return true;
            return false;
        }
        public bool IssueAccessPermissionsTypeChanged
        {
            get
            {
                if (issueAccessPermissionsTypeChanged == null)
                {
                    issueAccessPermissionsTypeChanged = CheckIssueAccessPermissionsTypeChanged();
                }
                return (bool)issueAccessPermissionsTypeChanged;
            }
        }
        protected bool CheckIssueAccessPermissionsTypeChanged()
        {
            FormAttributeValueVM? changedAttribute = GetChangeFieldFormAttribute();
            if (changedAttribute == null)
                return false;
            if (changedAttribute.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueAccessPermissionsType)
                return true;
            return false;
        }
        protected FormAttributeValueVM? GetChangeFieldFormAttribute()
        {
            if (string.IsNullOrEmpty(changeField))
                return null;
            // Both brackets must be present; a name with no index gives null, which both checks
            // treat as not changed.
            if (!changeField.Contains("[") || !changeField.Contains("]"))
                return null;
            string keyString = changeField.GetSubstringByString("[", "]");
            int key = 0;
            if (!int.TryParse(keyString, out key))
                return null;
            // Rejects indexes outside the list; for example, index 3 with three attributes (valid
            // 0 to 2) returns null instead of throwing.
            if (key < 0 || vm.Attributes.Count <= key)
                return null;
            return vm.Attributes[key];
        }
    }
}
