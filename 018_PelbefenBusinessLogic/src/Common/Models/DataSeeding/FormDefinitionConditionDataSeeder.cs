/*
 * Adjusts stored form definitions and adds form conditions in one pass. Three system forms
 * (incident, to-do task and close incident) are made default and visible to agents and users. The
 * incident and to-do task forms also get a condition that ties each one to the matching issue type
 * by id. Several form sets fetched by module arguments then get Agent, User and a form type, and
 * their Default flag is forced on for system forms. UserWorkPosition forms and attribute
 * definitions are moved to the CMDB module. CommitAsync is called once, after every edit and
 * addition.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class FormDefinitionConditionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            
            // Loads form definitions with the 0, 0 module arguments and the IssueFormDefinition
            // relation requested; the three system forms below are picked from this list by
            // SystemFormCode.
            var issueforms = (await context.FormDefinitionRepository.GetAllAsync(0, 0, new DataQuery().AddWith("IssueFormDefinition"))).Data;
            // Name.Entries is requested so that GetText below can read the localized issue type
            // names.
            var types = (await context.IssueTypeRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"))).Data;

            //issue default modules
            var incidentDefaultForm = issueforms.FirstOrDefault(x => x.SystemFormCode == SystemFormCode.Incident);

            // A missing incident form skips both the edit and its condition.
            if (incidentDefaultForm != null)
            {
                incidentDefaultForm.Default = true;
                incidentDefaultForm.Agent = true;
                incidentDefaultForm.User = true;
                incidentDefaultForm.Type = (int)FormDefinitionType.Issue;

                // The form flags are edited before the issue type lookup, so they change even when
                // no incident issue type exists.
                await context.FormDefinitionRepository.EditAsync(incidentDefaultForm);

                // The condition below reads incidentIssueType.Id, so it is only added when a
                // matching issue type exists.
                var incidentIssueType = types.FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Incident);

                // The condition reads as IssueType.Id IN the serialized list, and that list holds
                // just this one issue type id; the name falls back to "Incident" when no localized
                // text is found.
                var incidentDefaultFormCondition = incidentIssueType == null ? null : new FormDefinitionCondition()
                {
                    Id = System.Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = incidentIssueType?.Name?.GetText(context.UserLanguage) ?? "Incident",
                    LeftOperandValue = "IssueType.Id",
                    Operator = "IN",
                    RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams()
                    {
                        IssueTypeIds = new List<System.Guid>() {incidentIssueType.Id}
                    }),
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
                    FormDefinitionId = incidentDefaultForm.Id
                };

                if (incidentDefaultFormCondition != null)
                    await context.FormDefinitionCondition.AddAsync(incidentDefaultFormCondition);
            }

            var taskDefaultForm = issueforms.FirstOrDefault(x => x.SystemFormCode == SystemFormCode.ToDoTask);
            if(taskDefaultForm != null)
            {
                taskDefaultForm.Default = true;
                taskDefaultForm.Agent = true;
                taskDefaultForm.User = true;
                taskDefaultForm.Type = (int)FormDefinitionType.Issue;

                await context.FormDefinitionRepository.EditAsync(taskDefaultForm);

                // As with incidents, the condition is only added when taskIssueType exists.
                var taskIssueType = types.FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Task);

                var taskDefaultFormCondition = taskIssueType == null ? null : new FormDefinitionCondition()
                {
                    Id = System.Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = taskIssueType?.Name?.GetText(context.UserLanguage) ?? "Todo task",
                    LeftOperandValue = "IssueType.Id",
                    Operator = "IN",
                    RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams()
                    {
                        IssueTypeIds = new List<System.Guid>() {taskIssueType.Id}
                    }),
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
                    FormDefinitionId = taskDefaultForm.Id
                };

                if (taskDefaultFormCondition != null)
                    await context.FormDefinitionCondition.AddAsync(taskDefaultFormCondition);
            }

            
            //close incident default form
            var closeIssueDefaultForm = issueforms.FirstOrDefault(x => x.SystemFormCode == SystemFormCode.CloseIncident);

            // The close form gets the IssueClose type and no condition.
            if(closeIssueDefaultForm != null)
            {
                closeIssueDefaultForm.Default = true;
                closeIssueDefaultForm.Agent = true;
                closeIssueDefaultForm.User = true;
                closeIssueDefaultForm.Type = (int)FormDefinitionType.IssueClose;
                                
                await context.FormDefinitionRepository.EditAsync(closeIssueDefaultForm);
            }



            // update for post users moule

            var userWorkPositionForms = (await context.FormDefinitionRepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, (int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, new DataQuery())).Data;
            // Forms returned for the UserWorkPosition, UserWorkPosition arguments are moved to the
            // CMDB module.
            foreach (var form in userWorkPositionForms)
            {
                form.Module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
                // Forces Default on for system forms and keeps the existing flag otherwise. For
                // example, a form with no SystemFormCode and Default false stays false, while any
                // form with a SystemFormCode becomes true.
                form.Default = form.SystemFormCode != null || form.Default;
                form.Agent = true;
                form.User = true;
                form.Type = (int)FormDefinitionType.Issue;


                await context.FormDefinitionRepository.EditAsync(form);
            }

            // Attribute definitions fetched with the same module arguments follow the forms into
            // the CMDB module.
            var userWorkPositionAttributeDefinition = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, (int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, new DataQuery())).Data;
            foreach (var attrDef in userWorkPositionAttributeDefinition)
            {
                attrDef.Module = (int)Pelbefen.Shared.Common.MHModule.CMDB;

                await context.AttributeDefinitionDAORepository.EditAsync(attrDef);
            }


            // Forms fetched for the UserWorkPosition and HelpDesk arguments keep their module and
            // get the same Default, Agent, User and Issue settings.
            var changes = (await context.FormDefinitionRepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, (int)Pelbefen.Shared.Common.MHModule.HelpDesk, new DataQuery())).Data;
            foreach (var form in changes)
            {
                form.Default = form.SystemFormCode != null || form.Default;
                form.Agent = true;
                form.User = true;
                form.Type = (int)FormDefinitionType.Issue;

                await context.FormDefinitionRepository.EditAsync(form);
            }
            // The same settings apply to forms fetched with the patchAndReleaseManagement
            // argument.
            var releases = (await context.FormDefinitionRepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, (int)Pelbefen.Shared.Common.MHModule.patchAndReleaseManagement, new DataQuery())).Data;
            foreach (var form in releases)
            {
                form.Default = form.SystemFormCode != null || form.Default;
                form.Agent = true;
                form.User = true;
                form.Type = (int)FormDefinitionType.Issue;

                await context.FormDefinitionRepository.EditAsync(form);
            }
            var workPositionForms = (await context.FormDefinitionRepository.GetAllAsync((int)Pelbefen.Shared.Common.MHModule.UserWorkPosition, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, new DataQuery())).Data;
            foreach (var form in workPositionForms)
            {
                form.Default = form.SystemFormCode != null || form.Default;
                form.Agent = true;
                form.User = true;
                // Unlike the other sets, forms fetched with the AssetManagement argument get the
                // AnonymousIssue type.
                form.Type = (int)FormDefinitionType.AnonymousIssue;

                await context.FormDefinitionRepository.EditAsync(form);
            }



            // One commit covers every edit and addition made above; where a form is absent, its
            // step is simply skipped.
            await context.CommitAsync();
        }
    }

}
