/*
 * Stores contract records through Entity Framework, along with their parties, changes and a
 * versioned history. New contracts are mapped to entities, their child rows are added under the
 * contract's key, and a history snapshot is appended. Edits reload the stored contract with its
 * children and compare it field by field. That comparison decides whether to append another
 * snapshot and whether a published contract becomes published-and-changed before the base edit
 * runs. Removal is a soft edit that stamps who removed the contract and when. A grid query
 * combines access levels, Kendo filter and sort descriptors, custom filter providers and masking
 * of confidential columns. All work shares the base class's context and mapper, and each history
 * write builds a history repository on that same context.
 */
namespace Pelbefen.DataAccess.Core.Repositories
{
    using AutoMapper;
    using Kendo.Mvc;
    using Microsoft.EntityFrameworkCore;
    using Newtonsoft.Json;
    using Pelbefen.DataAccess.Core.Extensions;
    using Pelbefen.DataAccess.Core.Helpers;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.DataAccess.Entities.Models.UserSettings;
    using Pelbefen.Domain.Entities;
    using Pelbefen.Domain.Entities.AccessLevels.Levels;
    using Pelbefen.Domain.Entities.Core;
    using Pelbefen.Domain.Specifications.CRUContracts;
    using Pelbefen.Shared;
    using Pelbefen.Shared.UIConfiguration;
    using Pelbefen.Utilities.DataQueries;
    using Pelbefen.Web.DTO.Core.CRUContract;
    using Pelbefen.Web.DTO.Core.CRUContract.Queries;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    /// <summary>
    /// Binds the generic CRUD base to the contract domain type and its EF entity, and overrides
    /// add, edit, get and remove to handle parties, changes and history, which the base mapping
    /// does not populate.
    /// </summary>
    public class CRUContractDAORepository : Common.CRUDDAORepository<Domain.Entities.Core.CRUContract, CRUContractEF>
    {
        /// <summary>
        /// Prefix that filter member names carry when they target horizon properties, as in
        /// "HorizonFilter.OxStatus"; HorizonFilterExpression only handles members with this prefix.
        /// </summary>
        private const string HORIZON_FILTER = "HorizonFilter";
        /// <summary>
        /// Second path segment that marks a horizon filter as an attribute filter; members under
        /// HorizonFilter.Attributes are left unmatched by HorizonFilterExpression.
        /// </summary>
        private const string ATTRIBUTES = "Attributes";

        public CRUContractDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gives the base class the set it queries and adds to, so every base operation works on
        /// the contract table.
        /// </summary>
        protected override DbSet<CRUContractEF> GetEntityRepository()
        {
            return this._context.CRUContract;
        }

        /// <summary>
        /// Adds the contract, its parties and its changes to the context, then appends a history
        /// snapshot built from the same domain object.
        /// </summary>
        public override async Task AddAsync(Domain.Entities.Core.CRUContract dao)
        {

            // The child rows below are keyed with entity.Id as it stands after this mapping, so
            // the mapped entity must already carry its key.
            var entity = this.MapDAO(dao);

            // Each party gets a fresh Id, replacing any Id the caller set, and is linked to the
            // new contract before mapping. This mutates the caller's dao, so the later history
            // mapping sees these values.
            foreach (var party in dao.Parties)
            {
                party.Id = Guid.NewGuid();
                party.CRUContractId = entity.Id;
                var partyEntity = this.mapper.Map<CRUContractPartyEF>(party);
                await this._context.CRUContractParty.AddAsync(partyEntity);
            }
            // Changes are handled the same way as parties: a fresh Id, the contract's key as the
            // foreign key, then mapping and adding to the context.
            foreach (var change in dao.Changes)
            {
                change.Id = Guid.NewGuid();
                change.CRUContractId = entity.Id;
                var changeEntity = this.mapper.Map<CRUContractChangeEF>(change);
                await this._context.CRUContractChange.AddAsync(changeEntity);
            }

            // On creation both the created and updated stamps take the current local time and the
            // current user, so a new row starts with equal created and updated values.
            entity.CreatedDate = DateTime.Now;
            entity.CreatedByUserId = await this._context.QueryUserIdentityId();
            entity.UpdatedDate = DateTime.Now;
            entity.UpdatedByUserId = await this._context.QueryUserIdentityId();
            // The history snapshot is prepared after the contract is added. Its version is one
            // more than whatever GetLatestVersion returns for this contract id.
            await this.GetEntityRepository().AddAsync(entity);
            var historyDAORepository = new CRUContractHistoryDAORepository(this._context, this.mapper);
            var history = await this.PrepareHsitory(dao);
            await historyDAORepository.AddAsync(history);
        }

        /// <summary>
        /// Reloads the stored contract with its children and compares it to the incoming dao. A
        /// snapshot is appended only if scalar fields or parties differ. The dao's OxStatus may be
        /// promoted, and update stamps are set, before the base edit runs.
        /// </summary>
        public override async Task EditAsync(Domain.Entities.Core.CRUContract dao)
        {
            // Asks GetAsync for both child lists; without them Changes and Parties would be
            // unassigned and the comparisons would see them as null.
            var dataQuery = new DataQuery();
            dataQuery.AddWith(nameof(dao.Changes));
            dataQuery.AddWith(nameof(dao.Parties));
            var contracts = (await this.GetAsync(dao.Id, dataQuery)).Data;
            var contract = contracts.FirstOrDefault(); // latest version is already in dao


            if (contract != null)
            {
                // HasChanged does not look at the Changes list, so an edit that only touches
                // changes writes no history snapshot. The snapshot is built from the dao before
                // any OxStatus promotion below, so it records the status the caller sent.
                if (this.HasChanged(contract, dao))
                {
                    var historyDAORepository = new CRUContractHistoryDAORepository(this._context, this.mapper);
                    var history = await this.PrepareHsitory(dao);
                    await historyDAORepository.AddAsync(history);
                }
            }

            if (contract != null)
            {
                // Here an edit to the Changes list also counts. Example: the stored status is
                // Published, the dao keeps Published and edits only a change's description, so the
                // dao leaves with PublishedAndChanged.
                if (this.HasChanged(contract, dao) || this.AreChangesChanged(contract.Changes, dao.Changes))
                {
                    // A caller moving a published contract to Removed keeps Removed. Any other
                    // status sent with a change is overwritten to PublishedAndChanged, even one
                    // different from Published.
                    if (contract.OxStatus == CRUContractPelbefenStatus.Published && dao.OxStatus != CRUContractPelbefenStatus.Removed)
                    {
                        dao.OxStatus = CRUContractPelbefenStatus.PublishedAndChanged;
                    }
                }
            }

            // These stamps are set on every edit, even when nothing differed, and also when the
            // stored contract was not found.
            dao.UpdatedDate = DateTime.Now;
            dao.UpdatedByUserId = await this._context.QueryUserIdentityId();
            await base.EditAsync(dao);
        }

        /// <summary>
        /// Builds an unsaved history record from the dao's current state, with new Ids for the
        /// record and for each copied party and change, all linked to the new record.
        /// </summary>
        private async Task<CRUContractHistory> PrepareHsitory(Domain.Entities.Core.CRUContract dao)
        {
            var historyDAORepository = new CRUContractHistoryDAORepository(this._context, this.mapper);
            // Mapping copies the dao, including its Parties and Changes, so the loops below re-key
            // the mapped copies and leave the contract's own child rows alone.
            var history = this.mapper.Map<CRUContractHistory>(dao);
            history.Id = Guid.NewGuid();
            history.CRUContractId = dao.Id;
            // Versions grow per contract. If the latest stored version is 2, this snapshot becomes
            // 3.
            history.Version = await historyDAORepository.GetLatestVersion(dao.Id) + 1;
            history.CreatedByUserId = await this._context.QueryUserIdentityId();
            history.CreatedDate = System.DateTime.Now;
            // The withdraw reason is copied into the history record's Reason, so each snapshot
            // keeps the reason that was current at that time.
            history.Reason = dao.WithdrawReason;

            // The foreach loops assume the mapped lists are non-null.
            foreach (var party in history.Parties)
            {
                party.Id = Guid.NewGuid();
                party.CRUContractHistoryId = history.Id;
            }
            foreach (var change in history.Changes)
            {
                change.Id = Guid.NewGuid();
                change.CRUContractHistoryId = history.Id;
            }

            return history;
        }

        /// <summary>
        /// Returns true when any listed scalar field differs or when ArePartiesChanged reports a
        /// difference. Fields not in this list, such as removal stamps or the Changes list, never
        /// make it true.
        /// </summary>
        private bool HasChanged(Domain.Entities.Core.CRUContract oldContract, Domain.Entities.Core.CRUContract newContract)
        {
            // Uses plain != on each property, so null and empty string count as different, and
            // dates must match exactly.
            if (oldContract.Number != newContract.Number ||
                oldContract.DateOfConclusion != newContract.DateOfConclusion ||
                oldContract.ConclusionDateStart != newContract.ConclusionDateStart ||
                oldContract.ConclusionDateEnd != newContract.ConclusionDateEnd ||
                oldContract.PeriodType != newContract.PeriodType ||
                oldContract.PeriodNumber != newContract.PeriodNumber ||
                oldContract.PeriodUnitTime != newContract.PeriodUnitTime ||
                oldContract.JSFPDepartment != newContract.JSFPDepartment ||
                oldContract.Subject != newContract.Subject ||
                oldContract.SubjectConfidentialityExclusionLegalBasis != newContract.SubjectConfidentialityExclusionLegalBasis ||
                oldContract.SubjectConfidentialityExclusionLegalBasisOther != newContract.SubjectConfidentialityExclusionLegalBasisOther ||
                oldContract.SubjectConfidentialityExclusionAuthority != newContract.SubjectConfidentialityExclusionAuthority ||
                oldContract.SubjectValue != newContract.SubjectValue ||
                oldContract.SubjectValueConfidentialityExclusionLegalBasis != newContract.SubjectValueConfidentialityExclusionLegalBasis ||
                oldContract.SubjectValueConfidentialityExclusionLegalBasisOther != newContract.SubjectValueConfidentialityExclusionLegalBasisOther ||
                oldContract.SubjectValueConfidentialityExclusionAuthority != newContract.SubjectValueConfidentialityExclusionAuthority ||
                oldContract.SubjectValueDescription != newContract.SubjectValueDescription ||
                oldContract.IsFinancedFromFunds != newContract.IsFinancedFromFunds ||
                oldContract.Status != newContract.Status ||
                oldContract.OxStatus != newContract.OxStatus ||
                oldContract.EndDate != newContract.EndDate ||
                oldContract.WithdrawReason != newContract.WithdrawReason)
            {
                return true;
            }

            // Parties are checked only after all scalar fields match.
            if (this.ArePartiesChanged(oldContract.Parties, newContract.Parties))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares party lists by Id, so order does not matter. Parties flagged as the contracting
        /// organization are never compared field by field.
        /// </summary>
        private bool ArePartiesChanged(List<CRUContractParty> oldParties, List<CRUContractParty> newParties)
        {
            // Exactly one list being null counts as a change; both null counts as no change.
            if ((oldParties == null) != (newParties == null))
            {
                return true;
            }

            if (oldParties == null)
            {
                return false;
            }

            // A different count is a change even if the extra or missing party is a contracting
            // organization.
            if (oldParties.Count != newParties.Count)
            {
                return true;
            }

            // Only the new list is walked. With equal counts, a missing old party shows up as a
            // new party whose Id is not found.
            foreach (var newParty in newParties)
            {
                // If Ids repeat, FirstOrDefault matches the first old party with that Id.
                var p = oldParties.FirstOrDefault(p => p.Id == newParty.Id);
                {
                    // A contracting-organization party is skipped even when its Id is new.
                    // Example: old and new both hold two parties, and the only differing one is a
                    // contracting organization with a fresh Id, so the result is false.
                    if (false == newParty.IsContractingOrganization)
                    {
                        if (p == null)
                        {
                            return true;
                        }
                        if (p.Name != newParty.Name ||
                            p.AddressApartmentNumber != newParty.AddressApartmentNumber ||
                            p.AddressPropertyNumber != newParty.AddressPropertyNumber ||
                            p.AddressProvince != newParty.AddressProvince ||
                            p.AddressCommune != newParty.AddressCommune ||
                            p.AddressCounty != newParty.AddressCounty ||
                            p.AddressCountry != newParty.AddressCountry ||
                            p.AddressCity != newParty.AddressCity ||
                            p.AddressStreet != newParty.AddressStreet ||
                            p.AddressZipCode != newParty.AddressZipCode ||
                            p.NIP != newParty.NIP ||
                            p.REGON != newParty.REGON ||
                            p.NationalIdNumber != newParty.NationalIdNumber ||
                            p.PersonFirstName != newParty.PersonFirstName ||
                            p.PersonLastName != newParty.PersonLastName ||
                            p.IsConsortium != newParty.IsConsortium ||
                            p.Index != newParty.Index ||
                            p.PartyType != newParty.PartyType ||
                            p.InformationConfidentialityExclusionLegalBasis != newParty.InformationConfidentialityExclusionLegalBasis ||
                            p.InformationConfidentialityExclusionLegalBasisOther != newParty.InformationConfidentialityExclusionLegalBasisOther ||
                            p.InformationConfidentialityExclusionAuthority != newParty.InformationConfidentialityExclusionAuthority)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same Id-based comparison as for parties, applied to the change entries, with every entry
        /// checked on date, reason and description.
        /// </summary>
        private bool AreChangesChanged(List<CRUContractChange> oldChanges, List<CRUContractChange> newChanges)
        {
            if ((oldChanges == null) != (newChanges == null))
            {
                return true;
            }

            if (oldChanges == null)
            {
                return false;
            }

            // Equal counts plus a match by Id for each new entry means no entry was added or
            // dropped unless Ids repeat.
            if (oldChanges.Count != newChanges.Count)
            {
                return true;
            }

            foreach (var newChange in newChanges)
            {
                // An Id not found among the old changes, such as a freshly added entry with a new
                // Guid, counts as a change.
                var p = oldChanges.FirstOrDefault(p => p.Id == newChange.Id);
                {
                    {
                        if (
                            p == null ||
                            p.ChangeDate != newChange.ChangeDate ||
                            p.ChangeReason != newChange.ChangeReason ||
                            p.Description != newChange.Description
                            )
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the contract through the base lookup, then fills Changes and Parties with separate
        /// queries when the DataQuery names them in With.
        /// </summary>
        public override async Task<DataAccessResult<Domain.Entities.Core.CRUContract>> GetAsync(Guid id, DataQuery dataQuery)
        {
            // Only the id is passed to the base, so the dataQuery is used here just for the With
            // list.
            var result = await base.GetAsync(id);
            var entity = result.Data.FirstOrDefault();

            // The With lookup uses the literal names "Changes" and "Parties", which match the
            // nameof values that callers in this class add.
            if (entity != null && (dataQuery.With?.Contains("Changes") ?? false)) // entity was mapped with Automapper, children aren't assigned
            {
                // The child query runs synchronously with ToList and is mapped to domain objects;
                // nothing here tracks them as navigation properties.
                entity.Changes = this.mapper.Map<List<CRUContractChange>>(this._context.CRUContractChange.Where(x => x.CRUContractId == entity.Id).ToList());
            }
            if (entity != null && (dataQuery.With?.Contains("Parties") ?? false)) // entity was mapped with Automapper, children aren't assigned
            {
                entity.Parties = this.mapper.Map<List<CRUContractParty>>(this._context.CRUContractParty.Where(x => x.CRUContractId == entity.Id).ToList());
            }

            // A missing id gives a result wrapping null.
            return new DataAccessResult<Domain.Entities.Core.CRUContract>(entity);
        }

        /// <summary>
        /// Returns one page of grid rows plus a total count. Rows are limited by optional access
        /// levels and shaped by the request's filters and sorts.
        /// </summary>
        public async Task<DataAccessResult<CRUContractInlineDto>>
            GetAllForGridAsync(DataQuery dataQuery, List<CRUContractDataAccessLevel> accessLevels = null)
        {

            // A view definition id exists only when the query is the history inline list query;
            // for any other DataQuery the saved UI configuration is not read.
            Guid? viewDefinitionId = (dataQuery as GetCRUContractHistoryInlineListQuery)?.ViewDefinitionId;

            List<string> visibleColumns = new List<string>();

            string value = string.Empty;
            // Reads the first stored configuration value for that view, which holds the grid
            // settings as JSON.
            if (viewDefinitionId.HasValue)
            {
                value = await this._context.UIConfiguration
                .Where(x => x.UIViewDefinitionId == viewDefinitionId)
                .Select(x => x.Value)
                .FirstOrDefaultAsync();
            }

            GridSettings gridCookie = null;
            // An empty or missing value leaves gridCookie null; otherwise the JSON is deserialized
            // into GridSettings.
            if (!string.IsNullOrEmpty(value))
            {
                gridCookie = JsonConvert.DeserializeObject<GridSettings>(value);
            }

            var cookieColumns = this.GetAllVisibileGridColumnName(gridCookie);

            var query = this.GetEntityRepository().AsQueryable();

            // Null access levels mean no access restriction. Otherwise the specification's
            // expression narrows both the page and the count, because both start from this query.
            if (accessLevels != null)
            {
                var accessSpecification = new CRUContractAccessibleSpecification(accessLevels);
                query = query.Where(accessSpecification.ToExpression());
            }

            // Registers the custom providers for members the default handling cannot map to entity
            // columns, such as computed full names and date-only comparisons. Each provider
            // returns null for members or operators it does not handle.
            var filterBuilder = new DataFilterBuilder<CRUContractEF>()
                .AddFilterProvider(FilterExpression)
                .AddSortProvider(SortExpression);

            // Adds the horizon provider after the general filter provider.
            this.ApplyHorizonFilter(filterBuilder);

            // Applies the providers to the request's descriptors before the query is executed.
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Reads with AsNoTracking and projects in the database, so only the listed columns are
            // fetched.
            List<CRUContractInlineDto> data = await query
            .ApplyDataQuery(dataQuery)
            .AsNoTracking()
            .Select(x => new CRUContractInlineDto
            {
                Id = x.Id,
                ContractNumber = x.Number,
                WithoutContractNumber = string.IsNullOrEmpty(x.Number),
                DateOfConclusion = x.DateOfConclusion,
                Status = x.Status,
                Subject = x.SubjectConfidentialityExclusionLegalBasis != null ? "-" : x.Subject,
                SubjectValue = x.SubjectValueConfidentialityExclusionLegalBasis != null ? null : (decimal?)x.SubjectValue,

                OxStatus = x.OxStatus,
                OxStatusChangeDate = x.OxStatusChangeDate,

                // Created autor
                CreatedByFullName = x.CreatedByUser.Person.FirstName + " " + x.CreatedByUser.Person.LastName,
                CreatedDate = x.CreatedDate,

                UpdatedByFullName = x.UpdatedByUser.Person.FirstName + " " + x.UpdatedByUser.Person.LastName,
                UpdatedDate = x.UpdatedDate,

                OxOrdinalNumber = x.OxOrdinalNumber,

                CRUSystemNumber = x.CRUSystemNumber
            })

            .ToListAsync();

            DataAccessResult<CRUContractInlineDto> dataAccessResult = new DataAccessResult<CRUContractInlineDto>(data);
            // The total is counted in a separate query from the access-restricted base with only
            // the request's filters applied, not from the projected rows.
            int totalCount = await query
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .CountAsync();

            dataAccessResult.SetTotalCount(totalCount);

            return dataAccessResult;
        }

        /// <summary>
        /// The userId parameter is not used; the method only registers HorizonFilterExpression with
        /// the builder.
        /// </summary>
        private void ApplyHorizonFilter(DataFilterBuilder<CRUContractEF> filterBuilder, Guid? userId = null)
        {
            filterBuilder.AddFilterProvider(HorizonFilterExpression);
        }

        /// <summary>
        /// An unknown id yields the enum's default value from FirstOrDefaultAsync, not an error.
        /// </summary>
        public Task<CRUContractStatus> GetStatusAsync(Guid id)
        {
            return this.GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.Status)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same pattern as GetStatusAsync: one column for one id, and the enum's default when no
        /// row matches.
        /// </summary>
        public Task<CRUContractPelbefenStatus> GetOxStatusAsync(Guid id)
        {
            return this.GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.OxStatus)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Removal is soft. It sets removal stamps on the loaded contract and saves through
        /// EditAsync, so the edit rules apply.
        /// </summary>
        public override async Task RemoveAsync(Guid id)
        {
            // Contracts whose OxStatus is System cannot be removed. An unknown id returns the
            // default status, which passes this check unless the default is System.
            if (await this.GetOxStatusAsync(id) == CRUContractPelbefenStatus.System)
            {
                throw new CannotRemoveSystemObjectException();
            }
            // Loads both child lists, because EditAsync compares parties and changes against the
            // stored contract.
            var dataQuery = new DataQuery();
            dataQuery.AddWith(nameof(Domain.Entities.Core.CRUContract.Changes));
            dataQuery.AddWith(nameof(Domain.Entities.Core.CRUContract.Parties));
            var result = await this.GetAsync(id, dataQuery);
            var entity = result.Data.FirstOrDefault();

            // The removal stamps are not part of HasChanged, so a removal that changes nothing
            // else writes no history snapshot and promotes no status.
            entity.RemovedByUserId = await this._context.QueryUserIdentityId();
            entity.RemovedDate = DateTime.Now;
            await this.EditAsync(entity);
        }

        /// <summary>
        /// Reports whether any contract already uses this exact number. Null, empty or whitespace
        /// numbers always return false without a query.
        /// </summary>
        public async Task<bool> ExistsByNumber(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                return false;
            }

            return await this.GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.Number == number)
                .AnyAsync();
        }

        /// <summary>
        /// Overload for edits: the contract with the given id is excluded, so a contract keeping
        /// its own number is not reported as a duplicate.
        /// </summary>
        public async Task<bool> ExistsByNumber(Guid id, string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                return false;
            }

            return await this.GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.Id != id)
                .Where(x => x.Number == number)
                .AnyAsync();
        }

        /// <summary>
        /// Returns the highest OxOrdinalNumber across all rows, or 0 when there are no rows or the
        /// top value is null.
        /// </summary>
        public async Task<int> GetLatestOrdinalNumber()
        {
            // IgnoreQueryFilters bypasses any global query filters on the set, so rows they would
            // hide still count toward the maximum.
            return (await this.GetEntityRepository()
                .IgnoreQueryFilters()
                .OrderByDescending(x => x.OxOrdinalNumber)
                .Select(x => x.OxOrdinalNumber)
                .FirstOrDefaultAsync()).GetValueOrDefault();
        }

        /// <summary>
        /// Filter provider for grid members that need custom expressions: creator and updater full
        /// names and several date columns. Unhandled members or operators fall through to null.
        /// </summary>
        private Expression<Func<CRUContractEF, bool>> FilterExpression(FilterDescriptor f)
        {
            // value keeps the original text for name matching, while strValue is an upper-cased
            // copy used for date parsing; a null filter value becomes an empty string there.
            var value = f.Value?.ToString();
            var strValue = (f.Value?.ToString() ?? "").ToString().ToUpper();

            switch (f.Member)
            {
                // Full names are built as first name, a space, then last name, the same way the
                // projection builds them, so filters match what the grid shows.
                case nameof(CRUContractInlineDto.CreatedByFullName):
                    {
                        switch (f.Operator)
                        {
                            case FilterOperator.Contains:
                                {
                                    // The match is case-insensitive because both sides are
                                    // upper-cased; for example "an" matches a stored name with
                                    // "AN" anywhere in it.
                                    return x => (x.CreatedByUser.Person.FirstName + " " + x.CreatedByUser.Person.LastName).ToUpper().Contains(value.ToUpper());

                                }

                            case FilterOperator.DoesNotContain:
                                {
                                    return x => !(x.CreatedByUser.Person.FirstName + " " + x.CreatedByUser.Person.LastName).ToUpper().Contains(value.ToUpper());
                                }
                        }
                        // Operators other than Contains and DoesNotContain leave this case and end
                        // with a null result.
                        break;
                    }
                case nameof(CRUContractInlineDto.UpdatedByFullName):
                    {
                        switch (f.Operator)
                        {
                            case FilterOperator.Contains:
                                {
                                    return x => (x.UpdatedByUser.Person.FirstName + " " + x.UpdatedByUser.Person.LastName).ToUpper().Contains(value.ToUpper());

                                }

                            case FilterOperator.DoesNotContain:
                                {
                                    return x => !(x.UpdatedByUser.Person.FirstName + " " + x.UpdatedByUser.Person.LastName).ToUpper().Contains(value.ToUpper());
                                }
                        }
                        break;
                    }
                // Each date column first handles IsNull and IsNotNull, which need no value. It
                // then parses the value and compares calendar days only.
                case nameof(CRUContractInlineDto.CreatedDate):
                    {
                        if (f.Operator == FilterOperator.IsNull)
                        {
                            return y => y.CreatedDate == null;
                        }
                        else if (f.Operator == FilterOperator.IsNotNull)
                        {
                            return y => y.CreatedDate != null;
                        }
                        // If the value does not parse, or the operator is not equal, at-least or
                        // at-most, nothing is returned for this column.
                        var date = new DateTime();
                        if (DateTime.TryParse(strValue, out date))
                        {
                            if (f.Operator == FilterOperator.IsEqualTo)
                            {
                                // Comparing .Date on both sides ignores time. A filter for a day
                                // at midnight matches a row created at 14:30 on that day, and
                                // at-most includes the whole of that day.
                                return y => y.CreatedDate.HasValue && y.CreatedDate.Value.Date == date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            {
                                return y => y.CreatedDate.HasValue && y.CreatedDate.Value.Date >= date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsLessThanOrEqualTo)
                            {
                                return y => y.CreatedDate.HasValue && y.CreatedDate.Value.Date <= date.Date;
                            }
                        }
                        break;
                    }
                case nameof(CRUContractInlineDto.UpdatedDate):
                    {
                        if (f.Operator == FilterOperator.IsNull)
                        {
                            return y => y.UpdatedDate == null;
                        }
                        else if (f.Operator == FilterOperator.IsNotNull)
                        {
                            return y => y.UpdatedDate != null;
                        }
                        var date = new DateTime();
                        if (DateTime.TryParse(strValue, out date))
                        {
                            if (f.Operator == FilterOperator.IsEqualTo)
                            {
                                return y => y.UpdatedDate.HasValue && y.UpdatedDate.Value.Date == date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            {
                                return y => y.UpdatedDate.HasValue && y.UpdatedDate.Value.Date >= date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsLessThanOrEqualTo)
                            {
                                return y => y.UpdatedDate.HasValue && y.UpdatedDate.Value.Date <= date.Date;
                            }
                        }
                        break;
                    }
                // Matched by a literal member name; the same day-based comparisons apply to
                // PublishDate.
                case "PublishDate":
                    {
                        if (f.Operator == FilterOperator.IsNull)
                        {
                            return y => y.PublishDate == null;
                        }
                        else if (f.Operator == FilterOperator.IsNotNull)
                        {
                            return y => y.PublishDate != null;
                        }
                        var date = new DateTime();
                        if (DateTime.TryParse(strValue, out date))
                        {
                            if (f.Operator == FilterOperator.IsEqualTo)
                            {
                                return y => y.PublishDate.HasValue && y.PublishDate.Value.Date == date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            {
                                return y => y.PublishDate.HasValue && y.PublishDate.Value.Date >= date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsLessThanOrEqualTo)
                            {
                                return y => y.PublishDate.HasValue && y.PublishDate.Value.Date <= date.Date;
                            }
                        }
                        break;
                    }
                case nameof(CRUContractInlineDto.OxStatusChangeDate):
                    {
                        if (f.Operator == FilterOperator.IsNull)
                        {
                            return y => y.OxStatusChangeDate == null;
                        }
                        else if (f.Operator == FilterOperator.IsNotNull)
                        {
                            return y => y.OxStatusChangeDate != null;
                        }
                        var date = new DateTime();
                        if (DateTime.TryParse(strValue, out date))
                        {
                            if (f.Operator == FilterOperator.IsEqualTo)
                            {
                                return y => y.OxStatusChangeDate.HasValue && y.OxStatusChangeDate.Value.Date == date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            {
                                return y => y.OxStatusChangeDate.HasValue && y.OxStatusChangeDate.Value.Date >= date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsLessThanOrEqualTo)
                            {
                                return y => y.OxStatusChangeDate.HasValue && y.OxStatusChangeDate.Value.Date <= date.Date;
                            }
                        }
                        break;
                    }
                // EndDate is handled like the other date columns, matched by its literal name.
                case "EndDate":
                    {
                        if (f.Operator == FilterOperator.IsNull)
                        {
                            return y => y.EndDate == null;
                        }
                        else if (f.Operator == FilterOperator.IsNotNull)
                        {
                            return y => y.EndDate != null;
                        }
                        var date = new DateTime();
                        if (DateTime.TryParse(strValue, out date))
                        {
                            if (f.Operator == FilterOperator.IsEqualTo)
                            {
                                return y => y.EndDate.HasValue && y.EndDate.Value.Date == date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            {
                                return y => y.EndDate.HasValue && y.EndDate.Value.Date >= date.Date;
                            }
                            else if (f.Operator == FilterOperator.IsLessThanOrEqualTo)
                            {
                                return y => y.EndDate.HasValue && y.EndDate.Value.Date <= date.Date;
                            }
                        }
                        break;
                    }
                // Conclusion dates are DateOnly, so they are compared directly with no time part
                // to strip.
                case nameof(CRUContractInlineDto.DateOfConclusion):
                    {
                        if (f.Operator == FilterOperator.IsNull)
                        {
                            return y => y.DateOfConclusion == null;
                        }
                        else if (f.Operator == FilterOperator.IsNotNull)
                        {
                            return y => y.DateOfConclusion != null;
                        }
                        // Parsing uses DateOnly.TryParse; text that does not parse leaves this
                        // case with no expression.
                        var date = new DateOnly();
                        if (DateOnly.TryParse(strValue, out date))
                        {
                            if (f.Operator == FilterOperator.IsEqualTo)
                            {
                                return y => y.DateOfConclusion == date;
                            }
                            else if (f.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            {
                                return y => y.DateOfConclusion >= date;
                            }
                            else if (f.Operator == FilterOperator.IsLessThanOrEqualTo)
                            {
                                return y => y.DateOfConclusion <= date;
                            }
                        }
                        break;
                    }
            }

            // Null tells the caller that this provider produced no expression for the descriptor.
            return null;
        }


        /// <summary>
        /// Sort provider that orders by the same full-name string the grid shows, so a creator
        /// column sorts by first name, then last name; other members get null.
        /// </summary>
        private Expression<Func<CRUContractEF, object>> SortExpression(SortDescriptor s)
        {
            switch (s.Member)
            {
                // User full names
                case nameof(CRUContractInlineDto.CreatedByFullName):
                    {
                        return x => x.CreatedByUser.Person.FirstName + " " + x.CreatedByUser.Person.LastName;
                    }
                case nameof(CRUContractInlineDto.UpdatedByFullName):
                    {
                        return x => x.UpdatedByUser.Person.FirstName + " " + x.UpdatedByUser.Person.LastName;
                    }

            }

            return null;
        }

        /// <summary>
        /// Handles only members of the form HorizonFilter.&lt;Property&gt; and supports just
        /// OxStatus compared as its underlying integer. Anything else, including attribute members,
        /// returns null.
        /// </summary>
        private Expression<Func<CRUContractEF, bool>> HorizonFilterExpression(FilterDescriptor filter)
        {
            // Handle horizon/attribute filters
            if (filter.Member.StartsWith($"{HORIZON_FILTER}.") && !filter.Member.StartsWith($"{HORIZON_FILTER}.{ATTRIBUTES}"))
            {
                // It's a base horizon property, not an attribute
                var strValue = (filter.Value?.ToString() ?? "").ToUpper();
                // For "HorizonFilter.OxStatus" the second segment is "OxStatus"; deeper paths
                // still take only that second segment.
                var memberName = filter.Member.Split('.')[1]; // Get the actual property name

                // The value is read as the enum's integer. For example, a value of "3" keeps rows
                // whose (int)OxStatus is 3 for IsEqualTo, or other rows for IsNotEqualTo.
                if (memberName == nameof(CRUContractInlineDto.OxStatus))
                {
                    if (filter.Operator == FilterOperator.IsEqualTo)
                        return x => (int)x.OxStatus == int.Parse(strValue);
                    if (filter.Operator == FilterOperator.IsNotEqualTo)
                        return x => (int)x.OxStatus != int.Parse(strValue);
                    if (filter.Operator == FilterOperator.IsNull)
                        return x => x.OxStatus == null;
                    if (filter.Operator == FilterOperator.IsNotNull)
                        return x => x.OxStatus != null;
                }
            }
            // Reached for non-horizon members, for attribute members, for properties other than
            // OxStatus and for OxStatus with unsupported operators.
            return null;
        }
    }
}
