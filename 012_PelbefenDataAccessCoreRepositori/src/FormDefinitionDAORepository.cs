/*
 * Reads and writes form definitions through the EF Core context and returns them as domain
 * FormDefinition objects, using the base CRUD repository to run and map queries. Most queries
 * filter FormDefinition rows by module, business object or type. Many also filter on
 * FormDefinitionCondition rows, where an id matches if its text appears anywhere inside
 * RightOperandValue. CloneAsync builds a deep copy of a form and stages every part through sibling
 * repositories that share the same context. CloneForConditionTypeAsync saves that context and then
 * rewrites one kind of condition on the copy. RemoveAsync marks a form as removed by setting
 * removal fields in a bulk update.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using ConditionTypes = Pelbefen.Shared.Helpdesk.RuleConditionType;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Ties the generic CRUD base to the domain FormDefinition and its EF row type
    /// FormDefinitionEF, so the inherited GetAllAsync, MapEntity, MapEntityList and AddAsync work
    /// on form definitions.
    /// </summary>
    public class FormDefinitionDAORepository : CRUDDAORepository<Domain.Entities.Forms.FormDefinition, FormDefinitionEF>
    {
        #region Construction
        public FormDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        #endregion

        #region Initalize
        /// <summary>
        /// Gives the base repository the FormDefinition set of the shared context as the table it
        /// reads from and writes to.
        /// </summary>
        protected override DbSet<FormDefinitionEF> GetEntityRepository()
            => this._context.FormDefinition;
        #endregion

        #region Queries and Commands
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllWorkflowFormsAsync(DataQuery dataQuery)
        {
            // Only rows with IsWorkflowForm equal to true reach the base query, which then applies
            // dataQuery on top of this filter.
            return base.GetAllAsync(_context.FormDefinition.Where(x => x.IsWorkflowForm == true), dataQuery);
        }
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllAsync(int module, int? businessObject, DataQuery dataQuery)
        {
            // Module is always required; businessObject only narrows the result when it has a
            // value, so passing null returns forms for every business object in the module.
            var query = _context.FormDefinition.Where(x => x.Module == module);
            if (businessObject.HasValue)
            {
                query = query.Where(x => x.BusinessObject == businessObject);
            }
            // Custom filters that do not belong to the Domain.Entity
            int closeType = (int)Pelbefen.Shared.FormDefinitionType.IssueClose;
            // Each enum value is copied into a local int so the lambdas below compare Type against
            // a plain captured number.
            int resumeType = (int)Pelbefen.Shared.FormDefinitionType.IssueResume;
            int confirmType = (int)Pelbefen.Shared.FormDefinitionType.IssueConfirm;
            int questionnaireType = (int)Pelbefen.Shared.FormDefinitionType.IssueQuestionnaire;
            int changeType = (int)Pelbefen.Shared.FormDefinitionType.IssueChange;
            // The grid can filter and sort on the flags IsIssueClosingForm, IsIssueResumingForm,
            // IsIssueConfirmationForm, IsIssueQuestionnaireForm and IsIssueChangeForm, which are
            // not columns of FormDefinitionEF. These providers turn each flag into an expression
            // on Type, and BuildAndApply receives dataQuery.DataSourceRequest, the same request
            // that later reaches base.GetAllAsync through dataQuery.
            new DataFilterBuilder<FormDefinitionEF>()
                .AddFilterProvider(
                    new DataFilterBuilder<FormDefinitionEF>.FilterExpressionProvider(x =>
                    {
                        // Member is the name of the grid field in the filter. For example,
                        // IsIssueClosingForm with Value "true" keeps rows whose Type equals
                        // closeType, and with "false" it keeps every other type. Convert.ToBoolean
                        // throws on text that is not a boolean.
                        switch (x.Member)
                        {
                            case "IsIssueClosingForm":
                                bool valueC = Convert.ToBoolean(x.Value);
                                return y => (y.Type == closeType) == valueC;
                            case "IsIssueResumingForm":
                                bool valueR = Convert.ToBoolean(x.Value);
                                return y => (y.Type == resumeType) == valueR;
                            case "IsIssueConfirmationForm":
                                bool valueCF = Convert.ToBoolean(x.Value);
                                return y => (y.Type == confirmType) == valueCF;
                            case "IsIssueQuestionnaireForm":
                                bool valueQ = Convert.ToBoolean(x.Value);
                                return y => (y.Type == questionnaireType) == valueQ;
                            case "IsIssueChangeForm":
                                bool valueCH = Convert.ToBoolean(x.Value);
                                return y => (y.Type == changeType) == valueCH;
                            // Members other than the five flags get no expression from this
                            // provider.
                            default:
                                return null;
                        }
                    }
                    )
                )
                .AddSortProvider(
                    new DataFilterBuilder<FormDefinitionEF>.SortExpressionProvider(x =>
                    {
                        // Sorting on a flag orders rows by whether their Type equals that form
                        // type, so for example the closing forms group together when sorting on
                        // IsIssueClosingForm.
                        switch (x.Member)
                        {
                            case "IsIssueClosingForm":
                                return y => y.Type == closeType;
                            case "IsIssueResumingForm":
                                return y => y.Type == resumeType;
                            case "IsIssueConfirmationForm":
                                return y => y.Type == confirmType;
                            case "IsIssueQuestionnaireForm":
                                return y => y.Type == questionnaireType;
                            case "IsIssueChangeForm":
                                return y => y.Type == changeType;
                            default:
                                return null;
                        }
                    }
                    )
                )
                .BuildAndApply(dataQuery.DataSourceRequest);


            return base.GetAllAsync(query, dataQuery);
        }



        /// <summary>
        /// Get the list of forms with matching systemFormCode
        /// </summary>
        /// <param name="code"></param>
        /// <param name="dataQuery"></param>
        /// <returns></returns>
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllByFormCode(Guid code, DataQuery dataQuery)
        {
            // Matches on SystemFormCode. Forms whose code is null, such as clones, never match a
            // Guid.
            return base.GetAllAsync(_context.FormDefinition.Where(x => x.SystemFormCode == code)
                ,dataQuery);
        }
        
        /// <summary>
        /// Get All Form Definitions by module, businessObject and type
        /// </summary>
        /// <param name="module"></param>
        /// <param name="businessObject"></param>
        /// <param name="type"></param>
        /// <param name="dataQuery"></param>
        /// <returns></returns>
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllByFormModuleBusinessObjectAndType(int module, int businessObject, int type, DataQuery dataQuery)
        {

            // All three values must match. There is no optional part here, unlike the module query
            // above.
            return base.GetAllAsync(_context.FormDefinition.Where(x => x.Module == module && x.BusinessObject == businessObject && x.Type == type)
               , dataQuery);
        }
        
        /// <summary>
        /// Get All Form Definitions by type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dataQuery"></param>
        /// <returns></returns>
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllByType(int type, DataQuery dataQuery)
        {
            // Besides the type, only forms flagged Default are returned, so non-default forms of
            // the same type are left out.
            return base.GetAllAsync(_context.FormDefinition.Where(x => x.Type == type && x.Default)
                , dataQuery);
        }


        /// <summary>
        /// Get All Asset CI Form Definition by parent
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllAssetCIFormDefinition(GetAssetCIFormDefinitionListQuery q)
        {
            // Keeps AssetCI-type forms that have an AssetCIType condition whose RightOperandValue
            // text contains the asset CI type id. Contains does a substring match, so a value that
            // lists several ids matches on any one of them.
            IQueryable<FormDefinitionEF> query = _context.FormDefinition.Where(x => x.BusinessObject == (int)Pelbefen.Shared.Common.BusinessObjectType.AssetCIType && x.Type == (int)Pelbefen.Shared.FormDefinitionType.AssetCI)
            .Where(x => x.FormDefinitionCondition.Any(c => c.ConditionType == (int)ConditionTypes.AssetCIType && c.RightOperandValue.Contains(q.AssetCITypeId.ToString())));
            return base.GetAllAsync(query, q);
        }

        /// <summary>
        /// Get the first Asset CI Form Definition by parent
        /// </summary>
        /// <param name="assetCITypeIdId"></param>
        /// <returns></returns>
        public async Task<Domain.Entities.Forms.FormDefinition> GetFirstAssetCIFormDefinition(Guid assetCITypeIdId)
        {
            // Uses the same filter as the list version but has no ordering, so when several forms
            // match, which one FirstOrDefaultAsync returns is not fixed by this query.
            FormDefinitionEF form = await _context.FormDefinition.Where(x => x.BusinessObject == (int)Pelbefen.Shared.Common.BusinessObjectType.AssetCIType && x.Type == (int)Pelbefen.Shared.FormDefinitionType.AssetCI)
            .Where(x => x.FormDefinitionCondition.Any(c => c.ConditionType == (int)ConditionTypes.AssetCIType && c.RightOperandValue.Contains(assetCITypeIdId.ToString())))
            .FirstOrDefaultAsync();
            return base.MapEntity(form);
        }




        /* Product form definition **/
        public Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllProductFormDefinition(GetProductFormDefinitionListQuery q)
        {
            // Keeps product forms of the CMDB module with Type 15 that have a condition of type
            // 105 whose value text contains the product type id. Both numbers are literals here,
            // not enum members.
            IQueryable<FormDefinitionEF> query = _context.FormDefinition.Where(x => x.BusinessObject == (int)Pelbefen.Shared.Common.BusinessObjectType.Product && x.Module == (int)Pelbefen.Shared.Common.MHModule.CMDB && x.Type == 15)
            .Where(x => x.FormDefinitionCondition.Any(c => c.ConditionType == 105 && c.RightOperandValue.Contains(q.ProductTypeId.ToString())));
            return base.GetAllAsync(query, q);
        }





        /* Issue form definition **/
        public async Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllIssueFormDefinition(GetIssueFormDefinitionListQuery q)
        {



            // Agents see forms flagged Agent and everyone else sees forms flagged User, so a form
            // with neither flag is never returned.
            IQueryable<FormDefinitionEF> cis = _context.FormDefinition;

            if (q.IsAgent)
            {
                cis = cis.Where(x => x.Agent == true);
            }
            else
            {
                cis = cis.Where(x => x.User == true);
            }

            #region Master Conditions
            int typeCondition = (int)ConditionTypes.IssueType;
            int categoryCondition = (int)ConditionTypes.IssueCategory;
            int statusCondition = (int)ConditionTypes.IssueStatus;
            #endregion

            #region Master Query

            // The issue type condition is always required. A form without an IssueType condition
            // containing the type id is dropped.
            cis = cis.Where(x => x.FormDefinitionCondition.Any(c => c.ConditionType == typeCondition && c.RightOperandValue.Contains(q.IssueTypeId.ToString())));

            // When a category is given, the form needs a category condition containing it. With no
            // category, only forms with no category condition at all qualify, so category-specific
            // forms stay hidden.
            if (q.IssueCategoryId != null)
            {
                cis = cis.Where(x => x.FormDefinitionCondition.Any(c => c.ConditionType == categoryCondition && c.RightOperandValue.Contains(q.IssueCategoryId.ToString())));
            }
            else
            {
                cis = cis.Where(x => !x.FormDefinitionCondition.Any(c => c.ConditionType == categoryCondition) );
            }

            if (q.IssueStatusId != null)
            {

                // The id is turned into a string once so the query text compares against the same
                // value. Forms with no status condition always pass this step.
                string statusId = q.IssueStatusId.ToString();
                // A form also passes if any one of its status conditions allows the status. IN
                // passes when the value contains the id, and NOT IN passes when it does not. For
                // example, a NOT IN condition listing only status A passes for status B and blocks
                // status A.
                cis = cis.Where(x => !x.FormDefinitionCondition.Any(c => c.ConditionType == statusCondition) ||  
              
                                    x.FormDefinitionCondition.Any(c => c.ConditionType == statusCondition && c.Operator == "IN" && c.RightOperandValue.Contains(statusId)
                                                                    || c.ConditionType == statusCondition && c.Operator == "NOT IN" && !c.RightOperandValue.Contains(statusId)));
            }




            #region Form Type
            int issueCloseType = (int)Pelbefen.Shared.FormDefinitionType.IssueClose;
            int issueResumeType = (int)Pelbefen.Shared.FormDefinitionType.IssueResume;
            int issueConfirmType = (int)Pelbefen.Shared.FormDefinitionType.IssueConfirm;
            int issueType = (int)Pelbefen.Shared.FormDefinitionType.Issue;
            int isssueQuestionnaireType = (int)Pelbefen.Shared.FormDefinitionType.IssueQuestionnaire;
            int isssueChangeType = (int)Pelbefen.Shared.FormDefinitionType.IssueChange;

            // Exactly one form type is kept. Any FormType that is not close, resume, confirm,
            // questionnaire or change falls through to the plain Issue type.
            if (q.FormType == issueCloseType)
            {

                cis = cis.Where(x => x.Type == issueCloseType);

            }
            else if (q.FormType == issueResumeType)
            {

                cis = cis.Where(x => x.Type == issueResumeType);
            }
            else if (q.FormType == issueConfirmType)
            {

                cis = cis.Where(x => x.Type == issueConfirmType);
            }
            else if (q.FormType == isssueQuestionnaireType)
            {

                cis = cis.Where(x => x.Type == isssueQuestionnaireType);
            }
            else if (q.FormType == isssueChangeType)
            {

                cis = cis.Where(x => x.Type == isssueChangeType);
            }
            else
            {

                cis = cis.Where(x => x.Type == issueType);

            }
            #endregion


            #endregion

            // The whole filtered list is loaded and mapped without base.GetAllAsync, so the query
            // object only supplies filter values and no paging or sorting is applied.
            List<FormDefinitionEF> result = await cis.ToListAsync();

            return new DataAccessResult<Domain.Entities.Forms.FormDefinition>(base.MapEntityList(result));
        }






        public async Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllForCategory(Guid issueCategoryId)
        {

            // Returns forms of any type, agent or user flag that have a category condition
            // containing the category id.
            DbSet<FormDefinitionEF> cis = this._context.FormDefinition;

            int categoryCondition = (int)ConditionTypes.IssueCategory;

            List<FormDefinitionEF> result = await cis.Where(
                    x => x.FormDefinitionCondition.Any(c =>
                    c.ConditionType == categoryCondition && c.RightOperandValue.Contains(issueCategoryId.ToString())))
                    .ToListAsync();

            return new DataAccessResult<Domain.Entities.Forms.FormDefinition>(base.MapEntityList(result));


        }

        /// <summary>
        /// The issue type and category links of one form definition.
        /// </summary>
        public async Task<DataAccessResult<IssueFormDefinitionDto>> GetIssueFormDefinitionAsync(Guid formDefinitionId)
        {
            // Reads the issue form links straight into DTOs with a projection instead of the
            // mapper, and returns every link row of the form definition.
            var result = await _context.IssueFormDefinition.Where(x => x.FormDefinitionId == formDefinitionId)
                .Select(x => new IssueFormDefinitionDto { Id = x.Id, IssueTypeId = x.IssueTypeId, IssueCageoryId = x.IssueCageoryId, FormDefinitionId = x.FormDefinitionId, Agent = x.Agent, User = x.User })
                .ToListAsync();

            return new DataAccessResult<IssueFormDefinitionDto>(result);
        }






        /* CI Relation Type form definition **/
        public async Task<DataAccessResult<Domain.Entities.Forms.FormDefinition>> GetAllCIRelationTypeFormDefinition(GetCIRelationFormDefinitionListQuery q)
        {

            DbSet<FormDefinitionEF> cis = this._context.FormDefinition;

            #region Translate ConditionTypes(Shared) enum to int
            int CIRelationTypeCondition = (int)ConditionTypes.CIRelationType;
            int CITypeCondition = (int)ConditionTypes.CIType;
            int CICondition = (int)ConditionTypes.CI;
            #endregion
            #region CITypeIds
            // A missing id becomes the text "null", so the Contains checks below then look for
            // that literal text in the condition values.
            string parentCITypeId = q.ParentCITypeId.HasValue ? q.ParentCITypeId.ToString() : "null";
            string childCITypeId = q.ChildCITypeId.HasValue ? q.ChildCITypeId.ToString() : "null";
            #endregion
            #region CIIds
            string parentCIId = q.ParentCIId.HasValue ? q.ParentCIId.ToString() : "null";
            string childCIId = q.ChildCIId.HasValue ? q.ChildCIId.ToString() : "null";
            #endregion

            // Every branch requires a CIRelationType condition containing the relation type id. A
            // form then matches if a CI condition contains the parent or child CI id, or a CIType
            // condition contains the parent or child CI type id. It also matches if it has neither
            // CI nor CIType conditions, which makes it a general form for that relation type.
            List<FormDefinitionEF> result = await cis.Where(
                    x => (
                            x.FormDefinitionCondition.Any(c =>
                    c.ConditionType == CIRelationTypeCondition && c.RightOperandValue.Contains(q.CIRelationTypeId.ToString()))
                    &&
                        x.FormDefinitionCondition.Any(c =>
                    c.ConditionType == CICondition && (c.RightOperandValue.Contains(parentCIId) || c.RightOperandValue.Contains(childCIId))))

                    ||
                    (
                            x.FormDefinitionCondition.Any(c =>
                    c.ConditionType == CIRelationTypeCondition && c.RightOperandValue.Contains(q.CIRelationTypeId.ToString()))
                    &&
                        x.FormDefinitionCondition.Any(c =>
                    c.ConditionType == CITypeCondition && (c.RightOperandValue.Contains(parentCITypeId) || c.RightOperandValue.Contains(childCITypeId))))

                    ||
                    (
                            x.FormDefinitionCondition.Any(c =>
                    c.ConditionType == CIRelationTypeCondition && c.RightOperandValue.Contains(q.CIRelationTypeId.ToString()))
                    &&
                        !x.FormDefinitionCondition.Any(c => c.ConditionType == CICondition) && !x.FormDefinitionCondition.Any(c => c.ConditionType == CITypeCondition))
                    )

                    .ToListAsync();

            return new DataAccessResult<Domain.Entities.Forms.FormDefinition>(base.MapEntityList(result));


        }


        /// <summary>
        /// Clone an existing form definition entry
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cloneName"></param>
        /// <returns></returns>
        public override async Task<Guid> CloneAsync(Guid id, string cloneName)
        {
            // Loads the source form together with its attributes, their conditions and their
            // select view definitions with UI configurations and data filters, because all of
            // these are copied below.
            var data = await GetAsync(id, new DataQuery().AddWith(@"FormAttribute.FormAttributeCondition")
                                                         .AddWith(@"FormAttribute.SelectViewDefinition.UIConfigurations")
                                                         .AddWith(@"FormAttribute.SelectViewDefinition.UIViewDataFilters"));

            Domain.Entities.Forms.FormDefinition copy = data.Data[0];

            // The copy gets a new id, is never Default and has no SystemFormCode, so GetAllByType
            // and GetAllByFormCode will not return it in place of the source.
            copy.Id = Guid.NewGuid();
            copy.Default = false;
            copy.SystemFormCode = null;


            // A non-empty cloneName is used as given. Otherwise the name gets " (Copy)", then "
            // (Copy 2)" up to " (Copy 9999)", checked against names of forms with the same
            // business object. For example, "Intake" becomes "Intake (Copy 2)" when "Intake
            // (Copy)" exists. If every candidate is taken, the name stays the same.
            if (copy is Shared.INamed named){

                if (!string.IsNullOrEmpty(cloneName)){
                    named.Name = cloneName;
                }else{
                    // set new name
                    List<string> allNames = await _context.FormDefinition
                    .Where(x => x.BusinessObject == copy.BusinessObject)
                    .Select(x => x.Name)
                    .ToListAsync();

                    string newName = named.Name + " (Copy)";

                    if (!allNames.Any(x => x == newName))
                    {
                        named.Name = newName;
                    }
                    else
                    {
                        for (int i = 2; i < 10000; i++)
                        {
                            newName = named.Name + " (Copy " + i.ToString() + ")";

                            if (!allNames.Any(x => x == newName))
                            {
                                named.Name = newName;
                                break;
                            }
                        }
                    }
                }

            }

            // The sibling repositories are built on the same _context and mapper, so everything
            // they add is staged in the same context as the copy.
            FormAttributeDAORepository faContext = new FormAttributeDAORepository(_context, base.mapper);
            FormDefinitionConditionDAORepository fcContext = new FormDefinitionConditionDAORepository(_context, base.mapper);
            FormAttributeConditionDAORepository facContext = new FormAttributeConditionDAORepository(_context, base.mapper);
            FormAttributeTabDAORepository fatContext = new FormAttributeTabDAORepository(_context, base.mapper);
            TranslationDAORepository translationContext = new TranslationDAORepository(_context, base.mapper);


            // Every old attribute id gets its new id before the loop. This lets a child remap its
            // ParentId no matter where the parent appears in the collection.
            Dictionary<Guid, Guid> attrIdMap = copy.FormAttribute.ToDictionary(c => c.Id, c => Guid.NewGuid());

            // Tabs are read by the source form id with their label entries, because labels are
            // copied as new translations.
            var tabs = (await fatContext.GetAllAsync(id, new DataQuery().AddWith(@"Label.Entries")))
            .Data.ToList();

            // Maps old tab ids to new ones so attributes can be moved onto the copied tabs later.
            Dictionary<Guid, Guid> oldNewTabsIds = new Dictionary<Guid, Guid>();
            foreach (var tab in tabs)
            {
                var newTab = new FormAttributeTab
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = copy.DralaDexId,
                };

                oldNewTabsIds.Add(tab.Id, newTab.Id);
                newTab.FormId = copy.Id;
                newTab.OrderIndex = tab.OrderIndex;

                if (tab.Label != null)
                {
                    // The key gets a numeric suffix from the count of keys that already start with
                    // it. For example, a count of 3 gives "FormAttributeTab_Label_4" and a count
                    // of 0 keeps the bare key.
                    var newTranslationkeyName = "FormAttributeTab_Label";

                    int found = await translationContext.CountStartingWithKey(newTranslationkeyName);
                    if (found > 0)
                    {
                        newTranslationkeyName = $"{newTranslationkeyName}_{found + 1}";
                    }

                    var translationLabel = new Translation
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = copy.DralaDexId,
                    };

                    translationLabel.Key = newTranslationkeyName;

                    List<TranslationEntryDO> entries = new List<TranslationEntryDO>();

                    // Label texts are copied per language, and each entry keeps its own
                    // DralaDexId.
                    foreach (var tranEntry in tab.Label.Entries)
                    {
                        var translationModel = new TranslationEntryDO
                        {
                            Id = Guid.NewGuid(),
                            Text = tranEntry.Text,  // Translate whatever is there. However users can edit any case name and for other language
                            LanguageCode = tranEntry.LanguageCode,
                            DralaDexId = tranEntry.DralaDexId,
                            TranslationId = translationLabel.Id,
                        };

                        entries.Add(translationModel);
                    }

                    translationLabel.Entries = entries;

                    await translationContext.AddAsync(translationLabel);

                    // The new tab points at its own new translation, so editing the copy's label
                    // does not change the source form.
                    newTab.LabelId = translationLabel.Id;
                }
                // Tabs are staged before the attributes that refer to them.
                await fatContext.AddAsync(newTab);
            }

            // Ordering by ParentId != null puts false before true, so top-level attributes are
            // staged before attributes that have a parent.
            foreach (Domain.Entities.Forms.FormAttribute attr in copy.FormAttribute.OrderBy(x => x.ParentId != null))
            {


                // Loaded navigation references are cleared so the copied attribute is linked to
                // its form, parent and tab only by the ids set below.
                attr.Form = null;
                attr.Parent = null;
                attr.Children = null;
                attr.FormAttributeTab = null;


                // The id is looked up with the old id before being replaced, and ParentId uses the
                // same map, so the parent links within the copy stay intact.
                attr.Id = attrIdMap[attr.Id];

                if (attr.ParentId.HasValue)
                {
                    attr.ParentId = attrIdMap[attr.ParentId.Value];
                }

                attr.FormId = copy.Id;
                if (attr.FormAttributeTabId.HasValue)
                {
                    // GetValueOrDefault yields Guid.Empty when the old tab id is not among the
                    // copied tabs.
                    attr.FormAttributeTabId = oldNewTabsIds.GetValueOrDefault(attr.FormAttributeTabId.Value);
                }

                if (attr.SelectViewDefinition != null)
                {

                    // The select view definition gets a fresh id, and each of its data filters and
                    // UI configurations gets a new id and is pointed at that new definition.
                    attr.SelectViewDefinitionId = Guid.NewGuid();
                    attr.SelectViewDefinition.Id = attr.SelectViewDefinitionId.Value;
                    foreach (var dto in attr.SelectViewDefinition.UIViewDataFilters)
                    {
                        dto.Id = Guid.NewGuid();
                        dto.UIViewDefinitionId = attr.SelectViewDefinitionId.Value;
                    }

                    foreach (var dto in attr.SelectViewDefinition.UIConfigurations)
                    {
                        dto.Id = Guid.NewGuid();
                        dto.UIViewDefinitionId = attr.SelectViewDefinitionId.Value;
                    }
                }

                // The attribute is staged before its conditions, which take the attribute's new
                // id.
                await faContext.AddAsync(attr);


                foreach (var cond in attr.FormAttributeCondition)
                {
                    cond.Id = Guid.NewGuid();
                    cond.FormAttributeId = attr.Id;
                    await facContext.AddAsync(cond);
                }
            }

            /* clone the form definition conditions for the new form **/
            var attributeCondition = (await fcContext.GetAllAssociatedWithForm(id, new DataQuery())).Data;

            // Form-level conditions are read by the source id and moved to the copy with new ids.
            foreach (var cond in attributeCondition)
            {
                cond.Id = Guid.NewGuid();
                cond.FormDefinitionId = copy.Id;
                await fcContext.AddAsync(cond);
            }


            // The copy itself is staged after its tabs, attributes and conditions.
            await base.AddAsync(copy);


            /* In case of Case Form Definition, we need to clone the document form type association */
            if (copy.BusinessObject == (int)Pelbefen.Shared.Common.BusinessObjectType.Document)
            {
                // Document forms also copy their document type links. Each new link takes
                // DralaDexId from the context rather than from the copy.
                DocumentFormDefinitionDAORepository dfContext = new DocumentFormDefinitionDAORepository(_context,base.mapper);

                var data1 = await dfContext.GetAllDocumentTypeForFormDefinition(id);
                foreach (var item in data1)
                {
                    DocumentFormDefinition dq = new DocumentFormDefinition()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = _context.DralaDexId,
                        DocumentTypeId = item,
                        FormDefinitionId = copy.Id,
                    };
                    await dfContext.AddAsync(dq);
                }


            }

            // Returns the new id. Nothing in this method calls SaveChangesAsync.
            return copy.Id;
        }


        /// <summary>
        /// Clones the form, then replaces oldId with newId inside the value text of the copy's
        /// conditions whose ConditionType equals type. For example, a CIType condition listing
        /// oldId then lists newId.
        /// </summary>
        public async Task<Guid> CloneForConditionTypeAsync(Guid id, Shared.Helpdesk.RuleConditionType type, string cloneName, Guid oldId, Guid newId)
        {
            Guid copyId = await this.CloneAsync(id, cloneName);

            // The context is saved first so the copy's conditions can be read back. When the save
            // writes no rows, the conditions are left unchanged.
            if (await _context.SaveChangesAsync() != 0)
            {
                FormDefinitionConditionDAORepository fcContext = new FormDefinitionConditionDAORepository(_context, base.mapper);
                List<FormDefinitionCondition> conditions = (await fcContext.GetAllAssociatedWithForm(copyId, new DataQuery())).Data;
                foreach (var item in conditions)
                {
                    if (item.ConditionType == (int)type)
                    {
                        item.RightOperandValue = item.RightOperandValue.Replace(oldId.ToString(), newId.ToString());
                    }

                    // Every condition of the copy goes through EditAsync, including those of other
                    // types whose value was not changed.
                    await fcContext.EditAsync(item);
                }
            }

            return copyId;
        }

        public async Task<int> GetFormAttributeAlignmentTypeAsync(Guid formId)
        {
            // Reads only the alignment column. FirstOrDefaultAsync yields 0 when no form has this
            // id.
            var query = _context.FormDefinition
                .Where(x => x.Id == formId)
                .Select(x => x.AttributeAlignmentType);

            return await query.FirstOrDefaultAsync();
        }
        /// <summary>
        /// Soft removal that sets RemovedById and a UTC RemovedDate with ExecuteUpdateAsync. This
        /// runs as a direct database update outside the change tracker and returns the number of
        /// rows changed, which is 0 for an unknown id.
        /// </summary>
        public async Task<int> RemoveAsync(Guid formId, Guid? userIdentityId)
        {
            return await _context.FormDefinition
               .Where(x => x.Id == formId)
               .ExecuteUpdateAsync(x =>
               {
                   x.SetProperty(p => p.RemovedById, userIdentityId);
                   x.SetProperty(p => p.RemovedDate, DateTime.UtcNow);
               });

        }
        #endregion
    }
}
