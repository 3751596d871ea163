/*
 * Builds the localized list of recipient placeholders that an email notification template can
 * offer for a given module. The constructor picks a fixed set of items by module, and each item
 * pairs a translated label with an "@{...}" token as its value. For the help desk module it also
 * appends one entry per person-type issue attribute, read from the cached attribute definitions. A
 * document-type business object then replaces whatever the module produced. The result is exposed
 * only through Items.
 */
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Settings;
using System.Xml.Schema;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    /// <summary>
    /// All work happens in the constructor, so a new instance must be built to reflect another
    /// module or changed attribute definitions.
    /// </summary>
    public class EmailRecipientsVM
    {
        /// <summary>
        /// Recipient options in display order: Text is the localized label and Value is the
        /// placeholder token. It is left null when the module matches no case and no document-type
        /// business object is given, and it is an empty list for Workflows.
        /// </summary>
        public List<SelectListItem> Items { get; set; }

        /// <summary>
        /// localizer supplies every label by resource key. apiContext is used only in the help desk
        /// branch. businessObject, when given and equal to the document type, replaces the module's
        /// list entirely.
        /// </summary>
        public EmailRecipientsVM(IStringLocalizer localizer, ApiContext apiContext, MHModule module, int? businessObject = null)
        {
            // Only five modules have a case and there is no default branch, so any other module
            // leaves Items unassigned and the constructor does no lookup.
            switch (module)
            {
                // The help desk list runs in this order: current-issue placeholders, then the
                // explicit To, Bcc and Cc mail fields, then one subset of persons repeated for
                // child issues and for parent issues, each in an All and a LastAssigned variant. A
                // nested label is the prefix text joined directly to the base label with no
                // separator. The token nests the base name under the prefix, so ChildIssueAll plus
                // EmailIssueAuthor gives "@{ChildIssues.All.IssueAuthor}". The group nests as
                // IssueAssigneeGroup, while the top-level token is "@{AssigneeGroup}". The one
                // interpolated value escapes its braces and yields the same "@{...}" form.
                case MHModule.HelpDesk:
                    {
                        // issue based placeholders
                        Items = new List<SelectListItem>()
                        {
                            new SelectListItem(){Text = localizer["EmailIssueAuthor"].Value, Value = "@{IssueAuthor}"},
                            new SelectListItem(){Text = localizer["EmailIssueReporter"].Value, Value = "@{IssueReporter}"},
                            new SelectListItem(){Text = localizer["EmailIssueServiceRecipient"].Value, Value = "@{IssueServiceRecipient}"},
                            new SelectListItem(){Text = localizer["EmailIssueReporterOrganization"].Value, Value = "@{IssueReporterOrganization}"},
                            new SelectListItem(){Text = localizer["EmailIssueReporterManager"].Value, Value = "@{IssueReporterManager}"},
                            new SelectListItem(){Text = localizer["EmailIssueAssigneePersons.All"].Value, Value = "@{IssueAssigneePersons.All}"},
                            new SelectListItem(){Text = localizer["EmailIssueAssigneePersons.LastAssigned"].Value, Value = "@{IssueAssigneePersons.LastAssigned}"},
                            new SelectListItem(){Text = localizer["EmailIssueObservers.All"].Value, Value = "@{IssueObservers.All}"},
                            new SelectListItem(){Text = localizer["EmailIssueObservers.AllWithAgentRole"].Value, Value = "@{IssueObservers.AllWithAgentRole}"},
                            new SelectListItem(){Text = localizer["EmailIssueObservers.AllWithoutIssueAuthorAndReporter"].Value, Value = "@{IssueObservers.AllWithoutIssueAuthorAndReporter}"},
                            new SelectListItem(){Text = localizer["EmailIssueObservers.LastAssigned"].Value, Value = "@{IssueObservers.LastAssigned}"},
                            new SelectListItem(){Text = localizer["EmailServiceCompanies.All"].Value, Value = "@{IssueServiceCompanies.All}"},
                            new SelectListItem(){Text = localizer["EmailServiceCompanies.LastAssigned"].Value, Value = "@{IssueServiceCompanies.LastAssigned}"},
                            new SelectListItem(){Text = localizer["EmailAssigneeGroup"].Value, Value = "@{AssigneeGroup}"},
                            new SelectListItem(){Text = localizer["EmailObserverGroup"].Value, Value = "@{ObserverGroup}"},
                            new SelectListItem(){Text = localizer["EmailObserverGroup.MembersWithAgentRole"].Value, Value = "@{ObserverGroup.MembersWithAgentRole}"},
                            new SelectListItem(){Text = localizer["EmailIssueApprovalPerson.LastAssigned"].Value, Value = "@{IssueApprovalPerson.LastAssigned}"},
                            new SelectListItem(){Text = localizer["EmailIssueApprovalPerson.LastCanceled"].Value, Value = "@{IssueApprovalPerson.LastCanceled}"},
                            new SelectListItem(){Text = localizer["EmailIssueApprovalPerson.LastRemoved"].Value, Value = "@{IssueApprovalPerson.LastRemoved}"},
                            new SelectListItem(){Text = localizer["EmailIssueApprovalPerson.Pending"].Value, Value = "@{IssueApprovalPerson.Pending}"},
                            new SelectListItem(){Text = localizer["EmailIssueApprovalPerson.AllApprovedOrRejected"].Value, Value = $"@{{IssueApprovalPerson.AllApprovedOrRejected}}"},
                            new SelectListItem(){Text = localizer["EmailIssueWorkflowFormPerson.LastAdded"].Value, Value = "@{IssueWorkflowFormPerson.LastAdded}"},
                            new SelectListItem(){Text = localizer["EmailIssueWorkflowStageActionPerson.LastAdded"].Value, Value = "@{IssueWorkflowStageActionPerson.LastAdded}"},
                            new SelectListItem(){Text = localizer["EmailIssueWorkflowStageActionPerson.Pending"].Value, Value = "@{IssueWorkflowStageActionPerson.Pending}"},
                            new SelectListItem(){Text = localizer["IssueWorkflowStageActionPerson.AllLastAddedForStage"].Value, Value = "@{IssueWorkflowStageActionPerson.AllLastAddedForStage}"},
                            new SelectListItem(){Text = localizer["EmailIssueWorkflowStageActionPerson.AllProcessed"].Value, Value = "@{IssueWorkflowStageActionPerson.AllProcessed}"},
                            new SelectListItem(){Text = localizer["EmailIssueCommentMentionsPerson.LastAdded"].Value, Value = "@{IssueCommentMentionsPerson.LastAdded}"},
                            new SelectListItem(){Text = localizer["EmailIssueCommentAuthor.LastAdded"].Value, Value = "@{IssueCommentAuthor.LastAdded}"},
                            new SelectListItem(){Text = localizer["EmailIssueResuming"].Value, Value = "@{IssueResuming}"},
                            new SelectListItem(){Text = localizer["EmailIssueReporterOrganizationalStructureManager"].Value, Value = "@{IssueReporterOrganizationalStructureManager}"},

                            new SelectListItem(){Text = localizer["RecipientMails"].Value, Value = "@{RecipientMails}"},
                            new SelectListItem(){Text = localizer["RecipientMailsBcc"].Value, Value = "@{RecipientMailsBcc}"},
                            new SelectListItem(){Text = localizer["RecipientMailsCc"].Value, Value = "@{RecipientMailsCc}"},

                            // this is constant, but make it consistent with parent, where All is mandatory
                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueAuthor"].Value, Value = "@{ChildIssues.All.IssueAuthor}"},
                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueReporter"].Value, Value = "@{ChildIssues.All.IssueReporter}"},
                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueReporterOrganization"].Value, Value = "@{ChildIssues.All.IssueReporterOrganization}"},

                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueAssigneePersons.All"].Value, Value = "@{ChildIssues.All.IssueAssigneePersons.All}"},
                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueAssigneePersons.LastAssigned"].Value, Value = "@{ChildIssues.All.IssueAssigneePersons.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueObservers.All"].Value, Value = "@{ChildIssues.All.IssueObservers.All}"},
                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailIssueObservers.LastAssigned"].Value, Value = "@{ChildIssues.All.IssueObservers.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailServiceCompanies.All"].Value, Value = "@{ChildIssues.All.IssueServiceCompanies.All}"},
                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailServiceCompanies.LastAssigned"].Value, Value = "@{ChildIssues.All.IssueServiceCompanies.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ChildIssueAll"].Value + localizer["EmailAssigneeGroup"].Value, Value = "@{ChildIssues.All.IssueAssigneeGroup}"},


                            // last assigned
                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueAuthor"].Value, Value = "@{ChildIssues.LastAssigned.IssueAuthor}"},
                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueReporter"].Value, Value = "@{ChildIssues.LastAssigned.IssueReporter}"},
                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueReporterOrganization"].Value, Value = "@{ChildIssues.LastAssigned.IssueReporterOrganization}"},

                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueAssigneePersons.All"].Value, Value = "@{ChildIssues.LastAssigned.IssueAssigneePersons.All}"},
                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueAssigneePersons.LastAssigned"].Value, Value = "@{ChildIssues.LastAssigned.IssueAssigneePersons.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueObservers.All"].Value, Value = "@{ChildIssues.LastAssigned.IssueObservers.All}"},
                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailIssueObservers.LastAssigned"].Value, Value = "@{ChildIssues.LastAssigned.IssueObservers.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailServiceCompanies.All"].Value, Value = "@{ChildIssues.LastAssigned.IssueServiceCompanies.All}"},
                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailServiceCompanies.LastAssigned"].Value, Value = "@{ChildIssues.LastAssigned.IssueServiceCompanies.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ChildIssueLastAssigned"].Value + localizer["EmailAssigneeGroup"].Value, Value = "@{ChildIssues.LastAssigned.IssueAssigneeGroup}"},



                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueAuthor"].Value, Value = "@{ParentIssues.All.IssueAuthor}"},
                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueReporter"].Value, Value = "@{ParentIssues.All.IssueReporter}"},
                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueReporterOrganization"].Value, Value = "@{ParentIssues.All.IssueReporterOrganization}"},

                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueAssigneePersons.All"].Value, Value = "@{ParentIssues.All.IssueAssigneePersons.All}"},
                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueAssigneePersons.LastAssigned"].Value, Value = "@{ParentIssues.All.IssueAssigneePersons.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueObservers.All"].Value, Value = "@{ParentIssues.All.IssueObservers.All}"},
                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailIssueObservers.LastAssigned"].Value, Value = "@{ParentIssues.All.IssueObservers.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailServiceCompanies.All"].Value, Value = "@{ParentIssues.All.IssueServiceCompanies.All}"},
                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailServiceCompanies.LastAssigned"].Value, Value = "@{ParentIssues.All.IssueServiceCompanies.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ParentIssueAll"].Value + localizer["EmailAssigneeGroup"].Value, Value = "@{ParentIssues.All.IssueAssigneeGroup}"},

                            // last assigned
                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueAuthor"].Value, Value = "@{ParentIssues.LastAssigned.IssueAuthor}"},
                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueReporter"].Value, Value = "@{ParentIssues.LastAssigned.IssueReporter}"},
                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueReporterOrganization"].Value, Value = "@{ParentIssues.LastAssigned.IssueReporterOrganization}"},

                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueAssigneePersons.All"].Value, Value = "@{ParentIssues.LastAssigned.IssueAssigneePersons.All}"},
                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueAssigneePersons.LastAssigned"].Value, Value = "@{ParentIssues.LastAssigned.IssueAssigneePersons.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueObservers.All"].Value, Value = "@{ParentIssues.LastAssigned.IssueObservers.All}"},
                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailIssueObservers.LastAssigned"].Value, Value = "@{ParentIssues.LastAssigned.IssueObservers.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailServiceCompanies.All"].Value, Value = "@{ParentIssues.LastAssigned.IssueServiceCompanies.All}"},
                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailServiceCompanies.LastAssigned"].Value, Value = "@{ParentIssues.LastAssigned.IssueServiceCompanies.LastAssigned}"},

                            new SelectListItem(){Text = localizer["ParentIssueLastAssigned"].Value + localizer["EmailAssigneeGroup"].Value, Value = "@{ParentIssues.LastAssigned.IssueAssigneeGroup}"},
                        };


                        // add persons attributes based on schema
                        var attributeDefinitions = apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.HelpDesk, BusinessObjectType.IssueType).Result;
                        // The definitions above come from a cached async call waited on with
                        // .Result, so the constructor blocks until they arrive, and a failure
                        // surfaces as an AggregateException. Only person-type issue attributes
                        // visible outside the form are kept, sorted by translated label, so these
                        // entries follow the fixed list in label order.
                        var persons = attributeDefinitions.Where(x => x.SystemAttributeCode == SystemAttributeCode.IssuePersons && x.IsVisibleOutsideForm).OrderBy(x => x.LabelTranslated).ToList();
                        // Each matching attribute adds exactly one entry, and with no matches
                        // nothing is appended.
                        foreach (var person in persons)
                        {
                            // The token uses the attribute's Name, not its label. For an attribute
                            // named Approvers, the escaped braces give
                            // "@{Approvers.All.EmailAddresses}", and the text is the label, " - ",
                            // then the localized EmailAddresses text.
                            Items.Add(new SelectListItem { Text = $"{person.LabelTranslated} - {localizer["EmailAddresses"].Value}", Value = $"@{{{person.Name}.All.EmailAddresses}}" });
                        }

                        // The help desk result is the fixed entries followed by the attribute
                        // entries, unless the document-type check below replaces it.
                        break;
                    }
                // Workflows offers no recipient placeholders, but Items is still a non-null empty
                // list, so callers can enumerate it.
                case MHModule.Workflows:
                    {
                        Items = new List<SelectListItem>();
                        break;
                    }
                // Structures offers the person and the assignees of that person's open issues. The
                // second token keeps the Email prefix of its resource key, unlike the first.
                case MHModule.Structures:
                    {
                        Items = new List<SelectListItem>()
                        {
                            new SelectListItem(){Text = localizer["EmailPerson"].Value, Value = "@{Person}"},
                            new SelectListItem(){Text = localizer["EmailAssigneesOfPersonOpenIssues"].Value, Value = "@{EmailAssigneesOfPersonOpenIssues}"},
                        };
                        break;
                    }
                // Asset management offers the current and previous user, the manager, and the
                // location structure's manager and management group. The last two tokens carry the
                // Email prefix of their resource keys.
                case MHModule.AssetManagement:
                    {
                        Items = new List<SelectListItem>()
                        {
                            new SelectListItem(){Text = localizer["EmailAssetUsedBy"].Value, Value = "@{AssetUsedBy}"},
                            new SelectListItem(){Text = localizer["EmailAssetOldUsedBy"].Value, Value = "@{AssetOldUsedBy}"},
                            new SelectListItem(){Text = localizer["EmailAssetManagedBy"].Value, Value = "@{AssetManagedBy}"},
                            new SelectListItem(){Text = localizer["EmailAssetLocationStructureManager"].Value, Value = "@{EmailAssetLocationStructureManager}"},
                            new SelectListItem(){Text = localizer["EmailAssetLocationStructureManagementGroup"].Value, Value = "@{EmailAssetLocationStructureManagementGroup}"},
                        };
                        break;
                    }
                // Document management reuses the asset tokens AssetUsedBy and AssetManagedBy with
                // their asset labels. It then adds sender, recipient, both organizations and the
                // author.
                case MHModule.DocumentManagement:
                    {
                        Items = new List<SelectListItem>()
                        {
                            new SelectListItem(){Text = localizer["EmailAssetUsedBy"].Value, Value = "@{AssetUsedBy}"},
                            new SelectListItem(){Text = localizer["EmailAssetManagedBy"].Value, Value = "@{AssetManagedBy}"},
                            new SelectListItem(){Text = localizer["EmailDocumentSender"].Value, Value = "@{DocumentSender}"},
                            new SelectListItem(){Text = localizer["EmailDocumentRecipient"].Value, Value = "@{DocumentRecipient}"},
                            new SelectListItem(){Text = localizer["EmailDocumentSenderOrganization"].Value, Value = "@{DocumentSenderOrganization}"},
                            new SelectListItem(){Text = localizer["EmailDocumentRecipientOrganization"].Value, Value = "@{DocumentRecipientOrganization}"},
                            new SelectListItem(){Text = localizer["EmailDocumentAuthor"].Value, Value = "@{DocumentAuthor}"},
                        };
                        break;
                    }
            }

            // This runs after the switch and overrides its result for any module, so a
            // document-type business object always ends with these four entries. If the module is
            // HelpDesk, the attribute lookup above still runs first. A null businessObject or any
            // other value leaves the module's list in place.
            if (businessObject is not null && businessObject == (int)BusinessObjectType.DocumentType)
            {
                // This is a fresh list rather than an addition: the author, then all contributors,
                // editors and reviewers.
                Items = new List<SelectListItem>()
                {
                    new SelectListItem(){Text = localizer["EmailAuthor"].Value, Value = "@{Author}"},
                    new SelectListItem(){Text = localizer["EmailContributors.All"].Value, Value = "@{Contributors.All}"},
                    new SelectListItem(){Text = localizer["EmailEditors.All"].Value, Value = "@{Editors.All}"},
                    new SelectListItem(){Text = localizer["EmailReviewers.All"].Value, Value = "@{Reviewers.All}"},
                };
            }
        }
    }
}
