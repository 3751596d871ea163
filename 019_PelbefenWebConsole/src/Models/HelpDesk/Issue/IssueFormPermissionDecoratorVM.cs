/*
 * Fills and clears the configuration-item and asset selections on an issue form's view model,
 * based on who the issue concerns, using access-permission relations fetched through the API
 * context. Callers first run Init to look up the person and permission-group CI type ids, then
 * call the Fill or Clear method that fits the edited field; PersonChanged and
 * PermissionGroupChanged tell which kind of CI attribute the change field points at. The reporter
 * methods map the reporter person to a CI id and keep both ids in fields, which
 * FillVMWithAssetsForReporter later reads. Every method changes the wrapped vm in place and
 * returns that same instance.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// The nullable id fields start null and are set by Init and the Retrieve methods, and the Fill
    /// methods read them, so results depend on which of those ran earlier on the same instance.
    /// </summary>
    public class IssueFormPermissionDecoratorVM: IssueFormServiceVMBase
    {
        private IMapper mapper;
        /// <summary>
        /// Person id taken from the IssueReporter attribute.
        /// </summary>
        private Guid? issueReporterId;
        /// <summary>
        /// Configuration item the reporter person maps to through the API; null when the lookup
        /// fails.
        /// </summary>
        private Guid? issueReporterCIId;
        /// <summary>
        /// First id selected in the CI attribute whose data filter includes the person type; the
        /// matching AttributeId field records which attribute that was.
        /// </summary>
        private Guid? ciPersonId;
        private Guid? ciPermissionGroupId;
        private Guid? ciPersonAttributeId;
        private Guid? ciPermissionGroupAttributeId;
        /// <summary>
        /// Set by Init; null until Init runs or when no CI type has that system code.
        /// </summary>
        private Guid? ciTypePersonId;
        private Guid? ciTypePermissionGroupId;
        /// <summary>
        /// Null means not computed yet, so each check runs at most once per instance.
        /// </summary>
        private bool? personChanged;
        private bool? permissionGroupChanged;

        /// <summary>
        /// True when the change field is a configuration-items attribute whose data filter includes
        /// the person CI type. The value is computed on first read and then cached, so Init must
        /// run before the first read or the check compares against a null type id.
        /// </summary>
        public bool PersonChanged
        {
            get
            {
                if(!personChanged.HasValue)
                {
                    personChanged = CheckPersonChanged(); ;
                }

                return personChanged.Value;
            }
        }

        public bool PermissionGroupChanged
        {
            get
            {
                if(!permissionGroupChanged.HasValue)
                {
                    permissionGroupChanged = CheckPermissionGroupChanged(); ;
                }

                return permissionGroupChanged.Value;
            }
        }

        /// <summary>
        /// Compares the form's category code with one system code, and a null code gives false. The
        /// two properties below differ only in the code compared.
        /// </summary>
        public bool IssueCategoryGrantingAccessPermissions
        {
            get
            {
                if(vm.IssueCategoryCode == null)
                {
                    return false;
                }

                return vm.IssueCategoryCode == SystemCategoryCode.GrantingAccessPermissions;
            }
        }

        public bool IssueCategoryUpdatingAccessPermissions
        {
            get
            {
                if(vm.IssueCategoryCode == null)
                {
                    return false;
                }

                return vm.IssueCategoryCode == SystemCategoryCode.UpdatingAccessPermissions;
            }
        }

        public bool IssueCategoryRevokingAccessPermissions
        {
            get
            {
                if(vm.IssueCategoryCode == null)
                {
                    return false;
                }

                return vm.IssueCategoryCode == SystemCategoryCode.RevokingAccessPermissions;
            }
        }

        /// <summary>
        /// Finds the access-permissions-type attribute and resolves the Grant dictionary value
        /// through the cached lookup. It returns true only when the attribute's chosen value has
        /// that id; a missing attribute, a missing dictionary entry or an unset value gives false.
        /// The Update and Revoke methods below follow the same steps with their own system code.
        /// </summary>
        public async Task<bool> IssueAttributeAccessPermissionsGrantingAccessPermissions()
        {
            var attr = vm.Attributes.FirstOrDefault(x=>x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAccessPermissionsType);
            if(attr == null)
            {
                return false;
            }

            var dict = await context.CachedDictionaryDefinitions.GetValueBySystemCodeAsync(SystemDictionaryValueCode.PermissionActionType_Grant);

            if(dict == null || attr.DictionaryValueId == null || dict.Id == null)
            {
                return false;
            }

            return attr.DictionaryValueId == dict.Id;
        }

        public async Task<bool> IssueAttributeAccessPermissionsUpdatingAccessPermissions()
        {
            var attr = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAccessPermissionsType);
            if(attr == null)
            {
                return false;
            }

            var dict = await context.CachedDictionaryDefinitions.GetValueBySystemCodeAsync(SystemDictionaryValueCode.PermissionActionType_Update);

            if(dict == null || attr.DictionaryValueId == null || dict.Id == null)
            {
                return false;
            }

            return attr.DictionaryValueId == dict.Id;
        }

        public async Task<bool> IssueAttributeAccessPermissionsRevokingAccessPermissions()
        {
            var attr = vm.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAccessPermissionsType);
            if(attr == null)
            {
                return false;
            }

            var dict = await context.CachedDictionaryDefinitions.GetValueBySystemCodeAsync(SystemDictionaryValueCode.PermissionActionType_Revoke);

            if(dict == null || attr.DictionaryValueId == null || dict.Id == null)
            {
                return false;
            }

            return attr.DictionaryValueId == dict.Id;
        }

        /// <summary>
        /// Only the mapper is kept by this class itself; vm, localizer and loggedPersonId go to the
        /// base constructor.
        /// </summary>
        public IssueFormPermissionDecoratorVM(IssueFormVM vm, ApiContext context, IStringLocalizer<IssuesController> localizer, IMapper mapper, string changeField, Guid? loggedPersonId): base(vm, context, localizer, changeField, loggedPersonId)
        {
            this.context = context;
            this.mapper = mapper;
            this.changeField = changeField;
        }

        /// <summary>
        /// Must run before the change flags and the person and group fill methods are used, since
        /// those compare data-filter type ids against the two ids set here. Only the first CI type
        /// returned for each system code is used.
        /// </summary>
        public async Task Init()
        {
            var ciPermissionGroupTypes = await context.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.PermissionGroup);
            this.ciTypePermissionGroupId = ciPermissionGroupTypes.FirstOrDefault()?.Id;
            var ciPersonTypes = await context.AssetCITypes.GetBySystemCodeAsync(SystemAssetCITypeCode.Person);
            this.ciTypePersonId = ciPersonTypes.FirstOrDefault()?.Id;
        }

        /// <summary>
        /// Maps the reporter person to a CI, then adds that CI's access-permission relations to the
        /// CI attributes. A form with no reporter has all CI selections cleared; a reporter whose
        /// CI cannot be resolved leaves the form unchanged.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithCIPermissionsForReporter()
        {
            //VM includes PersonId. We need configurationId.
            await RetrieveIssueReporterId();

            //If user not authenticated or there are accessPermissions for this user, the reporter dropdown is empty so we clear all data
            if(this.issueReporterId == null || this.issueReporterId == Guid.Empty)
            {
                this.ClearVMFromPermissions();
                return vm;
            }

            if (issueReporterCIId == null || issueReporterId == Guid.Empty)
            {
                return vm;
            }

            var relations = await context.CIRelations.GetAccessPermissionRelationsList((Guid)issueReporterCIId);
            var res = await FillVMWithCIPermissions(relations);
            return res;
        }

        /// <summary>
        /// Reads issueReporterId from the field without resolving it, so a reporter method that
        /// calls RetrieveIssueReporterId must run first on this instance. Otherwise the field is
        /// null and the asset selections are cleared.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithAssetsForReporter()
        {
            //If user not authenticated or there are accessPermissions for this user, the reporter dropdown is empty so we clear all data
            if(this.issueReporterId == null || this.issueReporterId == Guid.Empty)
            {
                this.ClearVMFromAssets();
                return vm;
            }

            // The person id is passed, not its CI id, because assets are looked up per person.
            var res = await FillVMWithAssets((Guid)issueReporterId);
            return res;
        }

        /// <summary>
        /// Returns an already completed task after clearing the selections of every
        /// configuration-items attribute.
        /// </summary>
        public async Task<IssueFormVM> ClearCIPermissionsForReporter()
        {
            ClearVMFromPermissions();
            return vm;
        }

        public async Task<IssueFormVM> ClearAssetsReporter()
        {
            ClearVMFromAssets();
            return vm;
        }

        /// <summary>
        /// Resolves the reporter and clears the CI selections only when the form has no reporter.
        /// In every other case the form comes back unchanged, but the reporter id fields are still
        /// set for later calls such as FillVMWithAssetsForReporter.
        /// </summary>
        public async Task<IssueFormVM> ClearCIPermissionsForReporterIfRequired()
        {
            //VM includes PersonId. We need configurationId.
            await RetrieveIssueReporterId();

            //If user not authenticated or there are accessPermissions for this user, the reporter dropdown is empty so we clear all data
            if(this.issueReporterId == null || this.issueReporterId == Guid.Empty)
            {
                this.ClearVMFromPermissions();
                return vm;
            }

            if (issueReporterCIId == null || issueReporterId == Guid.Empty)
            {
                return vm;
            }

            return vm;
        }

        /// <summary>
        /// Locates the CI attribute filtered to the person type and loads the access-permission
        /// relations of the person selected there. A form without such an attribute is returned as
        /// is. If that attribute has nothing selected, the selections of all configuration-items
        /// attributes are cleared, not just that attribute's own.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithCIPermissionsForPerson()
        {
            RetrieveCIPersonIdAttributeId();
            
            //If VM doesn't contain CIPerson attribute, we don't process it
            if(this.ciPersonAttributeId == null || this.ciPersonAttributeId == Guid.Empty)
            {
                return vm; 
            }

            //If CIPerson attribute is empty, we clear all CIs permissions
            if(this.ciPersonId == null || this.ciPersonId == Guid.Empty)
            {
                this.ClearVMFromPermissions();
                return vm;
            }

            // The selected CI id is itself the relation parent here, unlike the reporter path,
            // which maps a person id to a CI id first.
            var relations = await context.CIRelations.GetAccessPermissionRelationsList((Guid)ciPersonId);
            var res = await FillVMWithCIPermissions(relations);
            return res;
        }

        /// <summary>
        /// Same steps as the person variant, keyed on the permission-group CI type.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithCIPermissionsForPermissiongGroup()
        {
            RetrieveCIPermissionGroupIdAttributeId();

            //If VM doesn't contain CIPermissiongGroup attribute, we don't process it'
            if(this.ciPermissionGroupAttributeId == null || this.ciPermissionGroupAttributeId == Guid.Empty)
            {
                return vm;
            }

            //If CIPermissiongGroup attribute is empty, we clear all CIs permissions
            if(this.ciPermissionGroupId == null || this.ciPermissionGroupId == Guid.Empty)
            {
                this.ClearVMFromPermissions();
                return vm;
            }

            var relations = await context.CIRelations.GetAccessPermissionRelationsList((Guid)ciPermissionGroupId);
            var res = await FillVMWithCIPermissions(relations);
            return res;
        }

        /// <summary>
        /// Casts ciPersonId directly, so FillVMWithCIPermissionsForPerson must have run on this
        /// instance and found a selected person; a null id makes the cast throw
        /// InvalidOperationException. Relations are fetched with their attribute values so they can
        /// be copied into the form.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithCIPermissionAttributesForPerson()
        {
            var relations = await context.CIRelations.GetAccessPermissionRelationsWithAttributesList((Guid)ciPersonId!);
            return FillVMWithCIPermissionWithAttributes(relations);
        }

        /// <summary>
        /// Same precondition, on ciPermissionGroupId as set by
        /// FillVMWithCIPermissionsForPermissiongGroup.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithCIPermissionAttributesForPermissiongGroup()
        {
            var relations = await context.CIRelations.GetAccessPermissionRelationsWithAttributesList((Guid)ciPermissionGroupId!);
            return FillVMWithCIPermissionWithAttributes(relations);
        }

        /// <summary>
        /// Uses the same reporter resolution and early exits as FillVMWithCIPermissionsForReporter,
        /// but copies relation attribute values into CIs already listed instead of adding CI ids.
        /// </summary>
        public async Task<IssueFormVM> FillVMWithCIPermissionAttributesForReporter()
        {
            //VM includes PersonId. We need configurationId.
            await RetrieveIssueReporterId();

            //If user not authenticated or there are accessPermissions for this user, the reporter dropdown is empty so we clear all data
            if(this.issueReporterId == null || this.issueReporterId == Guid.Empty)
            {
                this.ClearVMFromPermissions();
                return vm;
            }

            if (issueReporterCIId == null || issueReporterId == Guid.Empty)
            {
                return vm;
            }

            var relations = await context.CIRelations.GetAccessPermissionRelationsWithAttributesList((Guid)issueReporterCIId);
            return FillVMWithCIPermissionWithAttributes(relations);
        }

        /// <summary>
        /// Clears every asset attribute first, so the result replaces the old selection instead of
        /// merging with it. Each asset attribute gets the full list of the person's assets from its
        /// own API call; for example, two asset attributes and a person with assets A and B both
        /// end up holding [A, B].
        /// </summary>
        private async Task<IssueFormVM> FillVMWithAssets(Guid personId)
        {
            ClearVMFromAssets();
            var attrs = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueAssets);

            foreach(var ciAttribute in attrs)
            {
                var assetClient = context.Assets;
                assetClient.ForPerson(personId);
                var assets = await assetClient.GetAllAsync();
                ciAttribute.IdValueList.AddRange(assets.Select(x => x.Id));
            }

            return vm;
        }

        /// <summary>
        /// For every configuration-items attribute with a data filter, adds the child CIs of
        /// relations whose relation type matches the attribute and whose CI type is in the filter.
        /// Existing selections are kept and no id is added twice. Example: with filter types {T1},
        /// a relation to C1 of type T1 and one to C2 of type T2, both with the matching relation
        /// type, only C1 is added.
        /// </summary>
        private async Task<IssueFormVM> FillVMWithCIPermissions(List<CIRelationDto> relations)
        {
            var attrs = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);
            foreach(var ciAttribute in attrs)
            {
                if(string.IsNullOrEmpty(ciAttribute.DataFilter))
                {
                    continue;
                }

                // Attributes without a data filter were skipped above, so they never receive CIs
                // here.
                var ciTypeIds = AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(ciAttribute.DataFilter);
                foreach(var r in relations)
                {
                    // Costs one API call per relation per attribute: 5 relations and 2 filtered
                    // attributes make 10 calls.
                    var ciTypeId = await context.ConfigurationItems.GetConfigurationItemTypeId(r.ChildCIId);
                    if(ciTypeIds.Contains(ciTypeId))
                    {
                        if(ciAttribute.Attribute.CIRelationTypeId == r.RelationTypeId && !ciAttribute.IdValueList.Contains(r.ChildCIId))
                        {
                            ciAttribute.IdValueList.Add(r.ChildCIId);
                        }
                    }
                }

                // When both lists have the same length, rebuilds the detailed list in the order of
                // IdValueList, so ids [C2, C1] with details [C1, C2] become details [C2, C1]. An
                // id with no matching detail leaves a null entry, which
                // FillVMWithCIPermissionWithAttributes skips. If the lengths differ, the detailed
                // list stays as it was.
                if(ciAttribute.IdValueList != null && ciAttribute.IdValueWithAttributesList != null && ciAttribute.IdValueList.Count == ciAttribute.IdValueWithAttributesList.Count)
                {
                    ciAttribute.IdValueWithAttributesList = ciAttribute.IdValueList.Select(x => ciAttribute.IdValueWithAttributesList.FirstOrDefault(y => y.IdValue == x)!).ToList();
                }
            }

            return vm;
        }

        /// <summary>
        /// For each CI already listed with attributes on a configuration-items attribute, finds the
        /// relation with the same child CI and relation type and copies its attribute values into
        /// the form fields that are still empty. Fields that already hold a value keep it.
        /// </summary>
        private IssueFormVM FillVMWithCIPermissionWithAttributes(List<CIRelationDto> relations)
        {
            var ciAttributes = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);
            foreach(var ciAttribute in ciAttributes)
            {
                if(!ciAttribute.IdValueWithAttributesList.Any())
                {
                    continue;
                }

                foreach(var v in ciAttribute.IdValueWithAttributesList)
                {
                    if(v == null)
                    {
                        continue;
                    }

                    // When several relations link the same CI with that type, only the first is
                    // used.
                    var r = relations.Where(x => x.RelationTypeId == ciAttribute.Attribute.CIRelationTypeId && x.ChildCIId == v.IdValue)?.FirstOrDefault();
                    if(r == null)
                    {
                        continue;
                    }

                    foreach(var a in v.Attributes)
                    {
                         // The action-type attribute is never copied from the relation, so it
                         // keeps its form value.
                         if(a.Attribute?.SystemAttributeCode == SystemAttributeCode.CIRelationAccessPermissionsActionType)
                        {
                            continue;
                        }

                        var aValues = r.AttributeValues.Where(x => x.AttributeId == a.Attribute?.Id)?.ToList();
                        if(aValues == null)
                        {
                            continue;
                        }

                        // && binds tighter than ||, so a bit attribute counts as empty when
                        // BitValue has no value and any other type goes by IsValueEmpty; for
                        // example, a string field that already holds text is skipped.
                        if(a.Attribute.DataTypeId == AttributeDataType.Bit && !a.BitValue.HasValue || a.Attribute.DataTypeId != AttributeDataType.Bit && a.IsValueEmpty())
                        {
                            UpdateFormAttributeValue(a, aValues);
                        }
                    }
                }

                // Same reordering as in FillVMWithCIPermissions, done after the values are copied.
                if(ciAttribute.IdValueList != null && ciAttribute.IdValueWithAttributesList != null && ciAttribute.IdValueList.Count == ciAttribute.IdValueWithAttributesList.Count)
                {
                    ciAttribute.IdValueWithAttributesList = ciAttribute.IdValueList.Select(x => ciAttribute.IdValueWithAttributesList.FirstOrDefault(y => y.IdValue == x)!).ToList();
                }
            }

            return vm;
        }

        /// <summary>
        /// Sets issueReporterId from the first IssueReporter attribute and maps it to a CI id
        /// through the API. When there is no reporter, issueReporterCIId keeps whatever it held
        /// before. Any exception from the lookup is caught and leaves the CI id null, which callers
        /// treat as no CI and return the form unchanged.
        /// </summary>
        private async Task RetrieveIssueReporterId()
        {
            this.issueReporterId = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueReporter).FirstOrDefault()?.IdValue;

            //If there is no value of IssueReporter attribute, we do not process (leave the CI reporter attribute unprocessed)
            if(issueReporterId == null || issueReporterId == Guid.Empty)
            {
                return;
            }

            try
            {
                var resCI = await context.ConfigurationItems.GetConfigurationItemIdByPersonId((Guid)issueReporterId);
                this.issueReporterCIId = resCI.Content;
            }
            catch(Exception)
            {
                this.issueReporterCIId = null;
            }
        }

        /// <summary>
        /// Scans all configuration-items attributes that have a data filter. The break only leaves
        /// the inner loop, so when several attributes include the permission-group type, the last
        /// one wins. The id taken is the first selected value; an empty selection gives null or
        /// Guid.Empty, and callers treat both as nothing selected.
        /// </summary>
        private void RetrieveCIPermissionGroupIdAttributeId()
        {
            var attrs = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);
            foreach(var ciAttribute in attrs)
            {
                if(string.IsNullOrEmpty(ciAttribute.DataFilter))
                {
                    continue;
                }

                var ciTypeIds = AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(ciAttribute.DataFilter);
                foreach(var id in ciTypeIds)
                {
                    if(id == ciTypePermissionGroupId)
                    {
                        this.ciPermissionGroupId = ciAttribute.IdValueList.FirstOrDefault();
                        this.ciPermissionGroupAttributeId = ciAttribute.Attribute.Id;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same scan for the person CI type, with the same rule that the last matching attribute
        /// wins.
        /// </summary>
        private void RetrieveCIPersonIdAttributeId()
        {
            var attrs = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);
            foreach(var ciAttribute in attrs)
            {
                if(string.IsNullOrEmpty(ciAttribute.DataFilter))
                {
                    continue;
                }

                var ciTypeIds = AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(ciAttribute.DataFilter);
                foreach(var id in ciTypeIds)
                {
                    if(id == ciTypePersonId)
                    {
                        this.ciPersonId = ciAttribute.IdValueList.FirstOrDefault();
                        this.ciPersonAttributeId = ciAttribute.Attribute.Id;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the same reporter person id that RetrieveIssueReporterId reads, without storing
        /// it or resolving a CI.
        /// </summary>
        private Guid? GetIssueReporterId()
        {
            return vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueReporter).FirstOrDefault()?.IdValue;
        }

        /// <summary>
        /// Clears both the id list and the detailed list on every configuration-items attribute, so
        /// no details stay behind for ids that were removed.
        /// </summary>
        private void ClearVMFromPermissions()
        {
             var attrs = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);
            foreach(var ciAttribute in attrs)
            {
                ciAttribute.IdValueList.Clear();
                ciAttribute.IdValueWithAttributesList.Clear();
            }
        }

        /// <summary>
        /// Same clearing for asset attributes.
        /// </summary>
        private void ClearVMFromAssets()
        {
             var attrs = vm.Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.IssueAssets);
            foreach(var ciAttribute in attrs)
            {
                ciAttribute.IdValueList.Clear();
                ciAttribute.IdValueWithAttributesList.Clear();
            }
        }

        /// <summary>
        /// Applies each relation value in turn; with an empty list the form field is left
        /// unchanged.
        /// </summary>
        private void UpdateFormAttributeValue(FormAttributeValueVM v, List<AttributeValueDto> aValues)
        {
            foreach(var av in aValues)
            {
                UpdateFormAttributeValue(v, av);
            }
        }

        /// <summary>
        /// Overwrites the scalar fields with the latest value and collects distinct string and
        /// dictionary values in the list fields. Once more than one distinct value has been
        /// collected, the single-value field is cleared. Example: values "A" then "B" leave
        /// StringValueList [A, B] and StringValue empty, while "A" twice leaves [A] and StringValue
        /// "A".
        /// </summary>
        private void UpdateFormAttributeValue(FormAttributeValueVM v, AttributeValueDto av)
        {
            v.BitValue = av.BitValue;
            v.DateTimeValue = av.DateTimeValue;
            v.DecimalValue = av.DecimalValue;
            v.NumericValue = av.NumericValue;
            v.StringValue = av.StringValue;
            v.DictionaryValueId = av.DictionaryValueId;

            if(av.DictionaryValueId != null)
            {
                v.DictionaryValueIds = v.DictionaryValueIds ?? new List<Guid>();
                if(!v.DictionaryValueIds.Contains((Guid)av.DictionaryValueId))
                {
                    v.DictionaryValueIds.Add((Guid)av.DictionaryValueId);
                }
            }

            if(!string.IsNullOrEmpty(av.StringValue))
            {
                v.StringValueList = v.StringValueList ?? new List<string>();
                if(!v.StringValueList.Contains(av.StringValue))
                {
                    v.StringValueList.Add(av.StringValue);
                }
            }

            // The counts include any values the lists held before this call, not only those added
            // from the relation.
            if(v.StringValueList?.Count > 1)
            {
                v.StringValue = string.Empty;
            }

            if(v.DictionaryValueIds?.Count > 1)
            {
                v.DictionaryValueId = null;
            }
        }

        /// <summary>
        /// True only when the change field resolves to a configuration-items attribute whose data
        /// filter includes the permission-group CI type; any missing piece gives false.
        /// </summary>
        private bool CheckPermissionGroupChanged()
        {
            FormAttributeValueVM? changedAttrValue = GetChangeFieldFormAttribute();
            if(changedAttrValue == null)
            {
                return false;
            }

            if(string.IsNullOrEmpty(changedAttrValue.DataFilter))
            {
                return false;
            }

            if(changedAttrValue.Attribute?.SystemAttributeCode != SystemAttributeCode.IssueConfigurationItems)
            {
                return false;
            }

            var ciTypeIds = AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(changedAttrValue.DataFilter);
            foreach(var id in ciTypeIds)
            {
                if(id == ciTypePermissionGroupId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same test against the person CI type.
        /// </summary>
        private bool CheckPersonChanged()
        {
            FormAttributeValueVM? changedAttrValue = GetChangeFieldFormAttribute();
            if(changedAttrValue == null)
            {
                return false;
            }

            if(string.IsNullOrEmpty(changedAttrValue.DataFilter))
            {
                return false;
            }
                
            if(changedAttrValue.Attribute?.SystemAttributeCode != SystemAttributeCode.IssueConfigurationItems)
            {
                return false;
            }

            var ciTypeIds = AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(changedAttrValue.DataFilter);
            foreach(var id in ciTypeIds)
            {
                if(id == ciTypePersonId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
