using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
    {

        /// <summary>
        /// Builds the inline grid for the configuration items of one CI type, whose id comes in
        /// dataQuery.Data. Rack, realm-combo and realm flags each take their own path; the last two
        /// return early, and only the plain path sorts, counts and applies the access-level filter.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemGridInlineDto>> GetConfigurationItemGridInline(Pelbefen.Utilities.DataQueries.DataQuery dataQuery, Guid userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var dataAccessLevelCompositeLevels = ConfigurationItemDataAccessDAOMapper.FromConfigurationItemDataAccessLevelsToDataAccessLevelCompositeLevels(accessLevel);
            var linqQuery = this.GetWhereLinqQuery(userId, dataAccessLevelCompositeLevels);

            var query = this._context.ConfigurationItem.Where(x => x.CITypeId == (Guid)dataQuery.Data);

            if (dataQuery.IsEquipmentRackFilter)
            {
                var typeMetadataId = await this._context.AttributeDefinition
                    .Where(x => x.CITypeId == (Guid)dataQuery.Data && x.Code == Constants.ConfigurationItem.AttributesDefinition.Codes.TYPE)
                    .Select(x => x.Id)
                    .FirstOrDefaultAsync();

                // When the type has no TYPE definition, rows are not narrowed by their "rack"
                // value here.
                if (typeMetadataId != Guid.Empty)
                {
                    query = query.Where(x =>
                        this._context.AttributeValue
                            .Any(av => av.CIId == x.Id
                                && av.AttributeDefinitionId == typeMetadataId
                                && (av.Value != null && av.Value.Contains("rack"))));
                }

                var hierarchyQuery = from ci in this._context.ConfigurationItem
                                     join attrValue in this._context.AttributeValue on ci.Id equals attrValue.CIId
                                     join attrDef in this._context.AttributeDefinition on attrValue.AttributeDefinitionId equals attrDef.Id
                                     where (attrDef.Code == Constants.ConfigurationItem.AttributesDefinition.Codes.RACK_WIDTH_GAP_COUNT_STRING
                                         || attrDef.Code == Constants.ConfigurationItem.AttributesDefinition.Codes.RACK_DEPTH_GAP_COUNT_STRING)
                                         && ci.CITypeId == (Guid)dataQuery.Data
                                     select new { CI = ci, AttrValue = attrValue };

                var cis = await hierarchyQuery.ToListAsync();

                var attributeValueCIIds = cis.Select(x => x.CI.Id).Distinct().ToList();

                var attributeDefinitions = await this._context.AttributeDefinition
                    .Where(x => attributeValueCIIds.Contains(x.CIId.GetValueOrDefault()))
                    .ToListAsync();

                var attributeDefinitionTypeId = attributeDefinitions
                    .Where(x => x.Code == Constants.ConfigurationItem.AttributesDefinition.Codes.TYPE
                        && x.IsActive)
                    .Select(x => x.Id);

                var attributeValues = await this._context.AttributeValue
                    .Where(x => attributeValueCIIds.Contains(x.CIId.GetValueOrDefault()))
                    .Where(x => attributeDefinitionTypeId.Contains(x.AttributeDefinitionId.GetValueOrDefault()))
                    .Where(x => x.Value.Contains("rack"))
                    .ToListAsync();

                attributeValues.ForEach(x =>
                {
                    var ciId = x.CIId;
                    var widthValue = GetElementValues(ciId.GetValueOrDefault(), Constants.ConfigurationItem.AttributesDefinition.Codes.RACK_WIDTH_GAP_COUNT_STRING, this._context.AttributeValue, attributeDefinitions);
                    var heightValue = GetElementValues(ciId.GetValueOrDefault(), Constants.ConfigurationItem.AttributesDefinition.Codes.RACK_DEPTH_GAP_COUNT_STRING, this._context.AttributeValue, attributeDefinitions);

                    // CalculatedInt holds the rack's slot count, width gaps times depth gaps. For
                    // example, 4 and 6 give 24. A missing or unparsable value counts as 0, so the
                    // product is then 0.
                    x.CalculatedInt = widthValue * heightValue;
                });

                // Only the ids of type values under the TYPE definition found above are kept. The
                // join below uses them to admit rack rows whose definition is not a realm filter.
                var rackAttribIds = attributeValues.Where(x => x.AttributeDefinitionId == typeMetadataId).Select(x => x.Id).ToList();

                query = from ci in query
                        join av in this._context.AttributeValue on ci.Id equals av.CIId
                        join ad in this._context.AttributeDefinition on av.AttributeDefinitionId equals ad.Id
                        where av.AttributeDefinitionId == typeMetadataId
                        && av.Value.Contains("rack")
                        && ((ad.IsRealmFilter) || (!ad.IsRealmFilter && rackAttribIds.Contains(av.Id)))
                        select ci;
            }

            if (dataQuery.HasData)
            {
                query = this.BuildQueryByAttributeValues(query, linqQuery, dataQuery.Data);
            }

            if (dataQuery.IsRealmComboFilter)
            {
                // These queries run synchronously, and everything for the matched containers is
                // loaded into memory before filtering.
                var filterContainers = query.ToList();

                var containerIds = filterContainers.Select(x => x.Id).Distinct().ToList();

                var attributeDefinitions = this._context.AttributeDefinition
                    .Where(x => containerIds.Contains(x.CIId.GetValueOrDefault()))
                    .ToList();

                var containerAttributeValues = this._context.AttributeValue
                    .Where(x => containerIds.Contains(x.CIId.GetValueOrDefault()))
                    .ToList();

                // Reading AttributeDefinitionType on loaded entities relies on it being available
                // after ToList. The (bool) cast throws when IsRealmFilterForList is null on a
                // ReadOnly definition.
                var attributeDefinitionIds = attributeDefinitions.Where(x => x.AttributeGroupId == Constants.ConfigurationItem.AttributesDefinition.Groups.REQUIRED_ATTRIBUTES
                    || x.IsRealmFilter
                    || x.AttributeDefinitionType.FunctionalId == (int)AttributeDefinitionTypeEnum.EnumSingle
                    || x.AttributeDefinitionType.FunctionalId == (int)AttributeDefinitionTypeEnum.CISingle
                    || (x.AttributeDefinitionType.FunctionalId == (int)AttributeDefinitionTypeEnum.Text && x.Code == Constants.ConfigurationItem.AttributesDefinition.Codes.IP)
                    || (x.AttributeDefinitionType.FunctionalId == (int)AttributeDefinitionTypeEnum.ReadOnly && (bool)x.IsRealmFilterForList)
                    ).Select(x => x.Id).ToList();

                // The global TYPE definition is always included, even when no definition of these
                // containers matches the rules above.
                attributeDefinitionIds.Add(Constants.ConfigurationItem.AttributesDefinition.Ids.TYPE.GetValueOrDefault());

                var correspondingAttributeValues = containerAttributeValues.Where(x => attributeDefinitionIds.Contains(x.AttributeDefinitionId.GetValueOrDefault()))
                    .Select(x => new ConfigurationAttributeValueDTO
                    {
                        AttributeDescription = x.AttributeDefinition.Description,
                        AttributeValue = string.Empty,
                        CIId = x.CIId,
                        CIName = x.CI.Name + " (" + x.CI.Id.ToString() + ")",
                        AttributeDefinitionId = x.AttributeDefinitionId,
                        AttributeValueId = x.Id,
                        IsMandatory = x.AttributeDefinition.IsMandatory,
                        IsVisible = x.AttributeDefinition.IsVisible,
                        AttributeDefinitionTypeId = x.AttributeDefinition.AttributeDefinitionTypeId,
                        AttributeDefinitionTypeName = x.AttributeDefinition.AttributeDefinitionType.Name,
                        FilterType = x.AttributeDefinition.FilterType,
                        IsHideInCreate = x.AttributeDefinition.IsHideInCreate,
                        AttributeValueResolvedValue = string.IsNullOrEmpty(x.Value) ? "<empty>" : x.Value
                    })
                    .ToList();

                var filters = correspondingAttributeValues.Where(x => x.ContainsFlag(ConfigurationItemAttributeFlag.IsRealmFilter)).Select(x => x.AttributeValueResolvedValue).Distinct().ToList();
                // The empty-data placeholder is dropped so that it never shows up as a selectable
                // realm filter.
                if (filters.Contains(Constants.DTOVirtualDataNames.CI_FILTER_DATA_EMPTY))
                {
                    filters.Remove(Constants.DTOVirtualDataNames.CI_FILTER_DATA_EMPTY);
                }
                var realmFilters = this.GetAppliedFilters(filters);

                var comboAppliedFilters = this.GetAppliedFilter(filters);

                var result = new ConfigurationItemGridInlineDto
                {
                    AttributeValues = correspondingAttributeValues,
                    RealmFilters = realmFilters,
                    AppliedFilters = comboAppliedFilters
                };

                var data = new List<ConfigurationItemGridInlineDto>();
                data.Add(result);


                var countR = data.Count();

                // The combo view always reports hidden items as filtered out with a FALSE flag.
                result.AppliedFilters.Add(string.Format(Constants.Helper.FILTER_APPLIED_STRING, Constants.CIQueryFlags.HIDDEN, false.ToString().ToUpper()));
                return new DataAccessResult<ConfigurationItemGridInlineDto> { Items = data, ItemsCount = countR, PageIndex = (int)dataQuery.Skip, PageSize = (int)dataQuery.Take, RealmFilterCount = data.Count, AppliedFilters = result.AppliedFilters, RealmFilters = result.RealmFilters };
            }

            if (dataQuery.IsRealmFilter)
            {
                var realmIds = query.Select(x => x.Id).Distinct().ToList();

                // Definitions that are unique in a CI sort first, so they lead the realm filter
                // list.
                var attributeDefinitions = await this._context.AttributeDefinition
                    .Where(x => (x.CIId == (Guid)dataQuery.Data || realmIds.Contains(x.CIId.GetValueOrDefault()))
                        && x.IsRealmFilter
                        && x.IsVisible
                        && x.IsActive)
                    .OrderByDescending(x => x.IsUniqueInCI.GetValueOrDefault())
                    .Select(x => x.Id)
                    .ToListAsync();

                var containerAttributeValues = await this._context.AttributeValue
                    .Where(x => realmIds.Contains(x.CIId.GetValueOrDefault()))
                    .ToListAsync();

                // Inactive CIs and CIs of other types are dropped even when their values were
                // loaded.
                var correspondingAttributeValues = containerAttributeValues
                    .Where(x => attributeDefinitions.Contains(x.AttributeDefinitionId.GetValueOrDefault())
                        && x.CI.CITypeId == (Guid)dataQuery.Data
                        && x.CI.IsActive)
                    .Select(x => new ConfigurationAttributeValueDTO
                    {
                        AttributeDescription = x.AttributeDefinition.Description,
                        AttributeValue = x.Value,
                        CIId = x.CIId,
                        CIName = x.CI.Name + " (" + x.CI.Id.ToString() + ")",
                        AttributeDefinitionId = x.AttributeDefinitionId,
                        AttributeValueId = x.Id,
                        IsMandatory = x.AttributeDefinition.IsMandatory,
                        IsVisible = x.AttributeDefinition.IsVisible,
                        AttributeDefinitionTypeId = x.AttributeDefinition.AttributeDefinitionTypeId,
                        AttributeDefinitionTypeName = x.AttributeDefinition.AttributeDefinitionType.Name,
                        FilterType = x.AttributeDefinition.FilterType,
                        IsHideInCreate = x.AttributeDefinition.IsHideInCreate
                    })
                    .ToList();

                var result = new ConfigurationItemGridInlineDto
                {
                    AttributeValues = correspondingAttributeValues
                };

                var data = new List<ConfigurationItemGridInlineDto>();
                data.Add(result);

                var countR = data.Count();
                // Skip and Take are scaled by DEFAULT_GRID_PAGE_SIZE_MAPPED before being applied
                // to data. A null or zero Skip starts at 0, but a null or zero Take gives take 0,
                // so Items comes back empty. PageIndex and PageSize still report the unscaled
                // values.
                var viewSkip = dataQuery.Skip == null || dataQuery.Skip == 0 ? 0 : (int)(dataQuery.Skip * Constants.Page.DEFAULT_GRID_PAGE_SIZE_MAPPED);
                var take = dataQuery.Take == null || dataQuery.Take == 0 ? 0 : (int)dataQuery.Take * Constants.Page.DEFAULT_GRID_PAGE_SIZE_MAPPED;

                return new DataAccessResult<ConfigurationItemGridInlineDto> { Items = data.Skip(viewSkip).Take(take).ToList(), ItemsCount = countR, PageIndex = (int)dataQuery.Skip, PageSize = (int)dataQuery.Take, RealmFilterCount = data.Count };
            }

            var result2 = new ConfigurationItemGridInlineDto();


            var query4 = query.SortAndOrder<Pelbefen.DataAccess.Entities.Models.ConfigurationItemEF, Pelbefen.Web.DTO.CMDB.ConfigurationItem.ConfigurationItemListDTO>(dataQuery.OrderBy);

            // The count covers every matching row before the page is cut.
            var count = await query4.CountAsync();

            var idsForPage = await query4
                .ToListAsync();

            var query5 = this.GetWhereLinqQuery(userId, dataAccessLevelCompositeLevels);
            var cisForPage = this._context.ConfigurationItem
                .Where(x => idsForPage.Select(i => i.Id).Contains(x.Id))
                .Where(x => x.CITypeId == (Guid)dataQuery.Data);

            // The access-level filter is applied only when its composed query yields anything.
            // Otherwise the page is not narrowed further.
            if (query5.Any())
            {
                cisForPage = this.BuildQueryByAttributeValues(cisForPage, query5, dataQuery.Data);
            }

            // The allowed list includes a definition when its type matches, when it is a realm
            // filter, or when its group or kind qualifies under the rules below.
            var realmAttribDefIds = await this._context.AttributeDefinition
                .Where(x => x.CITypeId == dataQuery.Data || x.IsRealmFilter)
                .Where(x => x.IsActive && x.IsVisible)
                .Where(x => x.AttributeGroupId == Constants.ConfigurationItem.AttributesDefinition.Groups.REQUIRED_ATTRIBUTES
                    || x.IsRealmFilter
                    || (x.AttributeDefinitionTypeId == (int)AttributeDefinitionTypeEnum.EnumSingle
                        || x.AttributeDefinitionTypeId == (int)AttributeDefinitionTypeEnum.CIMany
                        || x.AttributeDefinitionTypeId == (int)AttributeDefinitionTypeEnum.CIMultiple)
                    || (x.AttributeDefinitionTypeId == (int)AttributeDefinitionTypeEnum.Text && x.Code == Constants.ConfigurationItem.AttributesDefinition.Codes.IP)
                    || (x.AttributeDefinitionTypeId == (int)AttributeDefinitionTypeEnum.ReadOnly && (bool)x.IsRealmFilterForList)
                )
                .Select(x => x.Id)
                .ToListAsync();

            var allowedColumns = Constants.ConfigurationItem.AttributesDefinition.Query.LIST_INLINE_COLUMNS_ALLOWED_LIST;

            // Both joins are left joins, so a CI with no attribute values still yields a row. That
            // row takes the NAME column and default values.
            var linqquery = from ci in cisForPage
                            join av in this._context.AttributeValue on ci.Id equals av.CIId into avJoin
                            from avgrp in avJoin.DefaultIfEmpty()
                            join ad in this._context.AttributeDefinition on avgrp.AttributeDefinitionId equals ad.Id into adJoin
                            from adgrp in adJoin.DefaultIfEmpty()
                            where (realmAttribDefIds.Contains(avgrp.AttributeDefinitionId.GetValueOrDefault())
                                || (adgrp.IsRealmFilter || adgrp.IsUniqueInCI == true))
                            select new ConfigurationAttributeValueDTO
                            {
                                CIId = ci.Id,
                                CIName = ci.Name,
                                ColumnName = adgrp != null ? adgrp.Code : Constants.ConfigurationItem.AttributesDefinition.Codes.NAME,
                                AttributeDescription = adgrp != null ? adgrp.Description : string.Empty,
                                AttributeDefinitionId = adgrp != null ? adgrp.Id : Guid.Empty,
                                AttributeValue = string.IsNullOrEmpty(avgrp.Value) ? "" : avgrp.Value,
                                AttributeValueId = adgrp != null ? avgrp.Id : Guid.Empty,
                                IsMandatory = adgrp != null ? adgrp.IsMandatory : false,
                                IsVisible = adgrp != null ? adgrp.IsVisible : false,
                                AttributeDefinitionTypeId = adgrp != null ? adgrp.AttributeDefinitionTypeId : 0,
                                AttributeDefinitionTypeName = adgrp != null ? adgrp.AttributeDefinitionType.Name : string.Empty,
                                FilterType = adgrp != null ? adgrp.FilterType : 0,
                                IsUniqueInCI = adgrp != null ? adgrp.IsUniqueInCI : false,
                                IsHideInCreate = adgrp != null ? adgrp.IsHideInCreate : false,
                                SortOrder = adgrp.SortOrder,
                                Flags = adgrp != null ? adgrp.Flags : 0
                            };

            var idsToSort = idsForPage.Select(x => x.Id).ToList();

            var attValues = await linqquery
                .Where(x => idsToSort.Contains(x.CIId.GetValueOrDefault()))
                .ToListAsync();

            // The SQL join does not keep the order produced by SortAndOrder, so values are
            // regrouped here in the order of idsForPage. Items A, B, C come back with all of A's
            // values first, then B's, then C's.
            var sorted = idsForPage.Select(id => new
            {
                Id = id.Id,
                Values = attValues.Where(x => x.CIId == id.Id)
            })
            .ToList();

            result2.AttributeValues = sorted.SelectMany(x => x.Values).ToList();

            // The NOT_EQUIPMENT flag is never echoed back. Hidden and type filters use
            // FILTER_APPLIED_STRING, and all others are rendered as Field:Value.
            var appliedFilters = dataQuery.Filters.Where(x => x.Field != Constants.CIQueryFlags.NOT_EQUIPMENT).Select(x =>
            {
                if (x.Field == Constants.CIQueryFlags.HIDDEN)
                {
                    return string.Format(Constants.Helper.FILTER_APPLIED_STRING, Constants.CIQueryFlags.HIDDEN, x.Value);
                }
                else if (x.Field == Constants.ConfigurationItem.AttributesDefinition.Codes.TYPE)
                {
                    return string.Format(Constants.Helper.FILTER_APPLIED_STRING, Constants.ConfigurationItem.AttributesDefinition.Codes.TYPE, x.Value);
                }
                else
                {
                    return $"{x.Field}:{x.Value}";
                }
            });

            if (dataQuery.Data != Guid.Empty)
            {
                // Picks the description of the first visible, non-deleted attribute whose value is
                // "1" on an item of this type.
                var firstPass = await this._context.ConfigurationItem
                    .Where(x => x.CITypeId == (Guid)dataQuery.Data)
                    .Join(this._context.AttributeValue, x => x.Id, av => av.CIId, (x, av) => new { CI = x, AttrValue = av })
                    .Join(this._context.AttributeDefinition, temp => temp.AttrValue.AttributeDefinitionId, ad => ad.Id,
                        (temp, ad) => new { temp.CI, temp.AttrValue, AttrDef = ad })
                    .Where(x => x.AttrDef.Code != Constants.ConfigurationItem.AttributesDefinition.Codes.DELETED && x.AttrDef.IsVisible && x.AttrValue.Value == "1")
                    .Select(x => x.AttrDef.Description)
                    .FirstOrDefaultAsync();

                if (firstPass != null)
                {
                    result2.AppliedFilters.Add($"{firstPass}");
                }
            }

            result2.AppliedFilters = appliedFilters.ToList();

            var data2 = new List<ConfigurationItemGridInlineDto>() { result2 };
            return new DataAccessResult<ConfigurationItemGridInlineDto> { PageSize = (int)dataQuery.Take, PageIndex = (int)dataQuery.Skip, Items = data2, ItemsCount = count, RealmFilterCount = data2.Count, AppliedFilters = result2.AppliedFilters, RealmFilters = result2.RealmFilters };
        }

        /// <summary>
        /// Maps each requested person id to its upper-cased login. Only active PERSON_LOGIN
        /// definitions on "Person" items are read.
        /// </summary>
        public async Task<Dictionary<Guid, string>?> GetUniqueLogins(List<Guid> personIds)
        {
            var query = this._context.AttributeValue
                .Where(x =>
                    this._context.AttributeDefinition
                        .Any(ad =>
                            ad.IsActive &&
                            ad.Id == x.AttributeDefinitionId &&
                            ad.CI.Name == "Person" &&
                            ad.Code == "PERSON_LOGIN") &&
                    this._context.ConfigurationItem
                        .Any(ci =>
                            ci.Id == x.CIId &&
                            ci.Name == "Person" &&
                            personIds.Contains(ci.Id)))
                .Select(x => new { x.CIId, x.Value })
                .ToList();


            var results = query
                .Select(p => new ConfigurationAttributeValueDTO
                {
                    Id = p.CIId ?? Guid.Empty,
                    AttributeValue = p.Value?.ToUpper()// To match "upper(display_name)" in SQL
                })
                .ToList();

            // Logins are compared after upper-casing, so "jdoe" and "JDOE" merge into one entry.
            // The dictionary itself is keyed by person id.
            var resultIdTypeLookup = results
                .GroupBy(p => p.AttributeValue)  // merge duplicate logins
                .Select(p => p.First())
                .ToDictionary(p => p.Id, p => p.AttributeValue);

            return resultIdTypeLookup;
        }
        public async Task<Dictionary<Guid, string>?> GetRecentLogins(List<Guid> personIds, List<string> uniqueLogins)
        {
            // New username + ID => there was no such username before sou we just return it for changes
            // Existing username + ID => same ID + username atleast once => we return the respective ID for changes
            // New username + no ID => username was never associated with an ID before => IMPOSSIBLE CASE, we must omit it
            // Existing username + no ID => this username was typed on some other user => IMPOSSIBLE CASE, we must omit it

            var query = await this._context.AttributeValue
                .Where(x =>
                    this._context.AttributeDefinition
                        .Any(ad =>
                            ad.IsActive &&
                            ad.Id == x.AttributeDefinitionId &&
                            ad.CI.Name == "Person" &&
                            ad.Code == "PERSON_LOGIN"))
                .Select(x => new
                {
                    x.Id,
                    CIId = x.CIId ?? Guid.Empty,
                    Login = x.Value.ToUpper()
                })
                .Where(p => uniqueLogins.Contains(p.Login))
                .ToListAsync();  // done on client

            // Values without an owning CI become Guid.Empty and are dropped here.
            var results = query
                .Where(p => p.CIId != Guid.Empty)
                .Select(_ => new ConfigurationAttributeValueDTO
                {
                    Id = _.CIId,
                    AttributeValue = _.Login
                })
                .ToList();

            var resultIdTypeLookup = results
                .GroupBy(p => p.AttributeValue)
                .Select(p => p.First())  // merge duplicate ids
                .ToDictionary(p => p.Id, p => p.AttributeValue);

            // The lookup is returned only when every person id found for these logins is one of
            // personIds. If any login belongs to someone else, the result is null.
            var differenceSet = resultIdTypeLookup.Keys.Except(personIds); // without ids, set
            if (!differenceSet.Any())
                return resultIdTypeLookup;

            return null;
        }
        /// <summary>
        /// Maps upper-cased logins to person ids. The result is null when none of the logins match.
        /// </summary>
        public async Task<Dictionary<string, Guid>?> GetUsersIdsForLoginUsernames(List<string> uniqueLogins)
        {
            var query = await this._context.AttributeValue
                .Where(x =>
                    this._context.AttributeDefinition
                        .Any(ad =>
                            ad.IsActive &&
                            ad.Id == x.AttributeDefinitionId &&
                            ad.CI.Name == "Person" &&
                            ad.Code == "PERSON_LOGIN"))
                .Select(x => new
                {
                    x.Id,
                    CIId = x.CIId ?? Guid.Empty,
                    Login = x.Value.ToUpper()
                })
                .Where(p => uniqueLogins.Contains(p.Login))
                .ToListAsync();  // done on client

            var resultIdTypeLookups = query
                .Where(p => p.CIId != Guid.Empty)
                .Select(p => new ConfigurationAttributeValueDTO
                {
                    Id = p.CIId,
                    AttributeValue = p.Login
                })
                .ToList();

            // Each login is paired with the first person id found for it. Grouping by id then
            // keeps one login per person, and the dictionary is keyed by that login.
            var results = resultIdTypeLookups
                .Select(login => new ConfigurationAttributeValueDTO
                {
                    AttributeValue = login.AttributeValue,
                    Id = resultIdTypeLookups.Where(p => p.AttributeValue == login.AttributeValue).FirstOrDefault().Id
                })
                .ToList();

            // ToDictionary throws if two different ids end up with the same login. The step above
            // maps each login to a single id, which rules that out.
            var resultIdTypeLookup = results
                .GroupBy(p => p.Id)
                .Select(p => new
                {
                    AttributeValue = p.First().AttributeValue,
                    Id = p.First().Id
                })
                .ToDictionary(p => p.AttributeValue, p => p.Id);

            // An empty lookup is reported as null, not as an empty dictionary.
            if (resultIdTypeLookup.Any())
                return resultIdTypeLookup;

            return null;
        }

        [Obsolete]
        public async Task<Dictionary<Guid, string>?> GetRecentDisplayNames(List<Guid> personIds, List<string> displayNames)
        {
            // Same rules as the login variant, but applied to COMMON_NAME values.
            var query = this._context.AttributeValue
                .Where(x =>
                    this._context.AttributeDefinition
                        .Any(ad =>
                            ad.IsActive &&
                            ad.Id == x.AttributeDefinitionId &&
                            ad.CI.Name == "Person" &&
                            ad.Code == "COMMON_NAME"))
                .Select(x => new
                {
                    Id = x.Id,
                    CIId = x.CIId ?? Guid.Empty,
                    DisplayName = x.Value.ToUpper()
                })
                .Where(p => displayNames.Contains(p.DisplayName))
                .ToList();

            // Rows without an owning CI are dropped before grouping.
            var results = query
                .Where(p => p.CIId != Guid.Empty)
                .Select(_ => new ConfigurationAttributeValueDTO
                {
                    Id = _.CIId,
                    AttributeValue = _.DisplayName
                })
                .ToList();

            var resultIdTypeLookup = results
                .GroupBy(p => p.AttributeValue)
                .Select(p => p.First())  // merge duplicate ids
                .ToDictionary(p => p.Id, p => p.AttributeValue);

            // The result is null if any matched id falls outside personIds.
            var differenceSet = resultIdTypeLookup.Keys.Except(personIds); // without ids, set
            if (!differenceSet.Any())
                return resultIdTypeLookup;

            return null;
        }

        [Obsolete]
        public async Task<Dictionary<string, Guid>?> GetUsersIdsForDisplayNames(List<string> displayNames)
        {
            // Display names are upper-cased before matching, so the names passed in must already
            // be upper case.
            var query = await this._context.AttributeValue
                .Where(x =>
                    this._context.AttributeDefinition
                        .Any(ad =>
                            ad.IsActive &&
                            ad.Id == x.AttributeDefinitionId &&
                            ad.CI.Name == "Person" &&
                            ad.Code == "COMMON_NAME"))
                .Select(x => new
                {
                    Id = x.Id,
                    CIId = x.CIId ?? Guid.Empty,
                    DisplayName = x.Value.ToUpper()
                })
                .Where(p => displayNames.Contains(p.DisplayName))
                .ToListAsync(); // done on client

            var resultIdTypeLookups = query
                .Where(p => p.CIId != Guid.Empty)
                .Select(p => new ConfigurationAttributeValueDTO
                {
                    Id = p.CIId,
                    AttributeValue = p.DisplayName
                })
                .ToList();

            // Each display name is paired with the first person id found for it.
            var results = resultIdTypeLookups
                .Select(login => new ConfigurationAttributeValueDTO
                {
                    AttributeValue = login.AttributeValue,
                    Id = resultIdTypeLookups.Where(p => p.AttributeValue == login.AttributeValue).FirstOrDefault().Id
                })
                .ToList();

            var resultIdTypeLookup = results
                .GroupBy(p => p.Id)
                .Select(p => new
                {
                    AttributeValue = p.First().AttributeValue,
                    Id = p.First().Id
                })
                .ToDictionary(p => p.AttributeValue, p => p.Id);

            // An empty lookup is reported as null.
            if (resultIdTypeLookup.Any())
                return resultIdTypeLookup;

            return null;
        }

        /// <summary>
        /// Looks up a numeric attribute of one CI by code. Only active definitions that belong to
        /// that CI are considered.
        /// </summary>
        private int GetElementValues(Guid ciId, String Code, IEnumerable<AttributeValueEF> realmAttributeValues, IEnumerable<AttributeDefinitionEF> attributeDefinitions)
        {
            var attributeDefinition = attributeDefinitions.Where(x => x.CIId == ciId && x.Code == Code && x.IsActive);
            var attributeValue = realmAttributeValues
                .Where(x => attributeDefinition.Select(x => x.Id).Contains(x.AttributeDefinitionId.GetValueOrDefault()))
                .Where(x => x.CIId == ciId);

            // Only the first matching value is parsed. A null, empty or non-numeric value yields 0
            // instead of throwing.
            int width = int.TryParse(attributeValue.FirstOrDefault()?.Value, out var m) ? m : 0;

            return width;
        }

        public async Task<bool> ReleaseLicenseInventoryLink(Guid licenseInventoryId, Guid? personId)
        {
            // Only links that are not yet removed get stamped, so a second release leaves existing
            // stamps alone and returns false.
            var count = await this.GetEntityRepository()
                .Where(x => x.SoftwareLicensesId == licenseInventoryId && x.RemovedById == null)
                .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.RemovedById, personId)
                .SetProperty(x => x.RemovedDate, DateTime.UtcNow));

            return count >= 1;
        }
        public async Task<bool> CheckLoginDuplicate(HashSet<string> usernames, Guid? selfId = null)
        {
            // A null or empty set returns false without touching the database.
            if (usernames == null || !usernames.Any())
                return false;

            var query = this._context.AttributeValue
                .Where(x => x.AttributeDefinition.Name == "PERSON_LOGIN"
                    && x.CI.Name == "Person"
                    && usernames.Contains(x.Value));

            if (selfId != null)
            {
                // When editing a person, their own login is excluded so that it does not count as
                // a duplicate of itself.
                query = query.Where(x => x.CIId != selfId);
            }

            var exists = query.Any();
            return exists;
        }
        }
    }
