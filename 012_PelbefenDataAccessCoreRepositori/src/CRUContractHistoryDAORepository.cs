/*
 * Reads the version history of one contract for display: it finds the newest version number, and
 * it builds a grid list of history rows in which each row names the fields that differ from the
 * next older version. GetAllForGridAsync may first load a saved grid configuration. It then
 * filters history to one contract, applies the incoming data query and projects each row, with its
 * ordered parties, into a display DTO. Confidential values are masked in that projection. The rows
 * are sorted newest first so that MarkChangedFields and ArePartiesChanged can compare neighbouring
 * versions in memory. A total count is then added.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Domain.Entities;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Newtonsoft.Json;
using Pelbefen.Shared.UIConfiguration;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository over the CRUContractHistory entity set; the shared CRUD behaviour comes from the
    /// base class, and this class adds history-specific reads.
    /// </summary>
    public class CRUContractHistoryDAORepository : CRUDDAORepository<CRUContractHistory, CRUContractHistoryEF>
    {
        public CRUContractHistoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Points the base repository at the contract history table of the shared context.
        /// </summary>
        protected override DbSet<CRUContractHistoryEF> GetEntityRepository() => _context.CRUContractHistory;

        /// <summary>
        /// Returns the highest Version stored for the contract, or 0 when the contract has no
        /// history rows, because FirstOrDefault on an empty int sequence yields the default value.
        /// </summary>
        public async Task<int> GetLatestVersion(Guid id)
        {
            return GetEntityRepository()
            .AsNoTracking()
            .Where(x => x.CRUContractId == id)
            .OrderByDescending(x => x.Version)
            .Select(x => x.Version)
            .FirstOrDefault();
        }

        /// <summary>
        /// Builds the history grid for one contract and returns the projected rows together with a
        /// total count; the accessLevels argument is accepted but not read here.
        /// </summary>
        public async Task<DataAccessResult<CRUContractHistoryInlineDto>> GetAllForGridAsync(
            DataQuery dataQuery,
            List<CRUContractDataAccessLevel>? accessLevels = null)
        {
            // Only a GetCRUContractHistoryInlineListQuery carries a view definition and a contract
            // id; for any other DataQuery both values stay null.
            var viewDefinitionId = dataQuery is GetCRUContractHistoryInlineListQuery q ? q.ViewDefinitionId : null;
            var cruContractId = dataQuery is GetCRUContractHistoryInlineListQuery inlineQuery ? inlineQuery.ContractId : (Guid?)null;

            string viewDefinitionFilterCode = string.Empty;
            if (viewDefinitionId.HasValue)
            {
                // Takes the stored configuration value of the first UI configuration row that
                // matches the view definition; if no row matches, the value stays null and no
                // deserialization follows.
                viewDefinitionFilterCode = await _context.UIConfiguration.Where(x => x.UIViewDefinitionId == viewDefinitionId).Select(x => x.Value).FirstOrDefaultAsync();
                GridSettings? gridSettings = null;
                if (!String.IsNullOrEmpty(viewDefinitionFilterCode))
                {
                    // The stored value is a JSON string that is read as grid settings; an empty or
                    // null value leaves gridSettings null.
                    gridSettings = JsonConvert.DeserializeObject<GridSettings>(viewDefinitionFilterCode);
                }
                GetAllVisibileGridColumnName(gridSettings);
            }

            // This base query is kept separate from the projection so that the total count below
            // can reuse it with filters only.
            var contractQuery = GetEntityRepository()
            .AsQueryable()
            .Where(x=>x.CRUContractId == cruContractId); // Only get history for the specified contract

            // The projection runs in the database. The author becomes "-" when the creator's full
            // name is null. Subject shows "-" and SubjectValue is null whenever a confidentiality
            // legal basis is recorded, so the masked values are what later get compared.
            var query = contractQuery
            .ApplyDataQuery(dataQuery)
            .AsNoTracking()
            .Select(x => new CRUContractHistoryInlineDto
            {
                Id = x.Id,
                Author = x.CreatedByUser.Person.FullName ?? "-",
                CreatedDate = x.CreatedDate,

                Number = x.Number,
                Version = x.Version,
                WithoutContractNumber = string.IsNullOrEmpty(x.Number),

                DateOfConclusion = x.DateOfConclusion,
                Status = x.Status,
                EndDate = x.EndDate,

                Subject = x.SubjectConfidentialityExclusionLegalBasis == null ? x.Subject : "-",
                SubjectValue = x.SubjectValueConfidentialityExclusionLegalBasis == null ? (decimal?)x.SubjectValue : (decimal?)null,
                SubjectValueDescription = x.SubjectValueDescription,
                IsFinancedFromFunds = x.IsFinancedFromFunds,

                JSFPDepartment = x.JSFPDepartment,
                Reason = x.Reason,
                OxStatus = x.OxStatus,

                PeriodType = x.PeriodType,
                ConclusionDateStart = x.ConclusionDateStart,
                ConclusionDateEnd = x.ConclusionDateEnd,
                PeriodNumber = x.PeriodNumber,
                PeriodUnitTime = x.PeriodUnitTime,

                Parties = x.Parties.OrderBy(p => p.Index).Select(p => new CRUContractPartyDto
                {
                    Id = p.Id,
                    CRUContractId = p.CRUContractHistoryId,
                    Name = p.Name,
                    AddressApartmentNumber = p.AddressApartmentNumber,
                    AddressPropertyNumber = p.AddressPropertyNumber,
                    AddressProvince = p.AddressProvince,
                    AddressCommune = p.AddressCommune,
                    AddressCounty = p.AddressCounty,
                    AddressCountry = p.AddressCountry,
                    AddressCity = p.AddressCity,
                    AddressStreet = p.AddressStreet,
                    AddressZipCode = p.AddressZipCode,
                    NIP = p.NIP,
                    REGON = p.REGON,
                    NationalIdNumber = p.NationalIdNumber,
                    PersonFirstName = p.PersonFirstName,
                    PersonLastName = p.PersonLastName,
                    IsContractingOrganization = p.IsContractingOrganization,
                    IsConsortium = p.IsConsortium,
                    PartyType = p.PartyType,
                    Index = p.Index,

                    InformationConfidentialityExclusionLegalBasis = p.InformationConfidentialityExclusionLegalBasis,
                    InformationConfidentialityExclusionLegalBasisOther = p.InformationConfidentialityExclusionLegalBasisOther,
                    InformationConfidentialityExclusionAuthority = p.InformationConfidentialityExclusionAuthority
                }).ToList(),
            });

            // Newest first is required: the loop below treats each row as newer than the row that
            // follows it.
            var items = await query.OrderByDescending(x => x.Version).ToListAsync();

            // Diff comparison for marking changed fields
            for (int i = 0; i < items.Count - 1; i++)
            {
                // For versions 3, 2 and 1, the loop compares 3 with 2 and then 2 with 1. The
                // oldest row returned gets no changed fields, and a single row gets none either.
                var curr = items[i];
                var prev = items[i + 1];
                MarkChangedFields(curr, prev);
            }

            // Wraps only the rows that the query returned.
            var result = new DataAccessResult<CRUContractHistoryInlineDto>(items);

            // The count uses the contract filter plus the request's filters, not the full data
            // query, so it reflects all matching history rows rather than only the rows in items.
            result.SetTotalCount(await contractQuery.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());
            return result;
        }

        /// <summary>
        /// Appends to curr.ChangedFields the name of each compared property whose value differs
        /// from prev. Fields such as Id, Author, CreatedDate, Version and WithoutContractNumber are
        /// not compared.
        /// </summary>
        private void MarkChangedFields(CRUContractHistoryInlineDto curr, CRUContractHistoryInlineDto? prev)
        {
            if (prev == null) return;
            if (curr.Number != prev.Number) curr.ChangedFields.Add(nameof(curr.Number));
            if (curr.DateOfConclusion != prev.DateOfConclusion) curr.ChangedFields.Add(nameof(curr.DateOfConclusion));
            if (curr.PeriodType != prev.PeriodType) curr.ChangedFields.Add(nameof(curr.PeriodType));
            if (curr.ConclusionDateStart != prev.ConclusionDateStart) curr.ChangedFields.Add(nameof(curr.ConclusionDateStart));
            if (curr.ConclusionDateEnd != prev.ConclusionDateEnd) curr.ChangedFields.Add(nameof(curr.ConclusionDateEnd));
            if (curr.PeriodNumber != prev.PeriodNumber) curr.ChangedFields.Add(nameof(curr.PeriodNumber));
            if (curr.PeriodUnitTime != prev.PeriodUnitTime) curr.ChangedFields.Add(nameof(curr.PeriodUnitTime));
            if (curr.JSFPDepartment != prev.JSFPDepartment) curr.ChangedFields.Add(nameof(curr.JSFPDepartment));
            // Subject is compared after masking, so a change between two confidential versions
            // does not show, while adding or removing a confidentiality basis does.
            if (curr.Subject != prev.Subject) curr.ChangedFields.Add(nameof(curr.Subject));
            if (curr.SubjectValue != prev.SubjectValue) curr.ChangedFields.Add(nameof(curr.SubjectValue));
            if (curr.SubjectValueDescription != prev.SubjectValueDescription) curr.ChangedFields.Add(nameof(curr.SubjectValueDescription));
            if (curr.IsFinancedFromFunds != prev.IsFinancedFromFunds) curr.ChangedFields.Add(nameof(curr.IsFinancedFromFunds));
            if (curr.Status != prev.Status) curr.ChangedFields.Add(nameof(curr.Status));
            if (curr.EndDate != prev.EndDate) curr.ChangedFields.Add(nameof(curr.EndDate));
            if (curr.OxStatus != prev.OxStatus) curr.ChangedFields.Add(nameof(curr.OxStatus));
            if (curr.Reason != prev.Reason) curr.ChangedFields.Add(nameof(curr.Reason));

            // Parties comparison
            if (ArePartiesChanged(curr.Parties, prev.Parties))
                curr.ChangedFields.Add(nameof(curr.Parties));
        }

        /// <summary>
        /// Returns true when the two party lists differ in presence, in count or in any compared
        /// field of a party at the same position. Identical lists, and two null lists, return
        /// false.
        /// </summary>
        private bool ArePartiesChanged(List<CRUContractPartyDto>? currentParties, List<CRUContractPartyDto>? previousParties)
        {
            // One list is null and the other is not
            if (currentParties == null && previousParties == null) return false;
            // Reached only when exactly one of the lists is null, which counts as a change.
            if (currentParties == null || previousParties == null) return true;

            // Different counts
            if (currentParties.Count != previousParties.Count) return true;

            // Order by index for comparison
            var curr = currentParties.OrderBy(p => p.Index).ToList();
            // Parties are paired by position after sorting on Index, so parties are matched by
            // order and not by Id. If a party is inserted, later parties shift and are compared
            // against different entries.
            var prev = previousParties.OrderBy(p => p.Index).ToList();

            for (int i = 0; i < curr.Count; i++)
            {
                var cParty = curr[i];
                var pParty = prev[i];

                // Only the current party's flag is checked: when it is set, the pair is skipped
                // entirely, even if the previous party at that position differs. Id, Index and the
                // flag itself are never compared.
                if (!cParty.IsContractingOrganization)
                {
                    // Compare all relevant properties of each party
                    if (cParty.Name != pParty.Name) return true;
                    if (cParty.AddressApartmentNumber != pParty.AddressApartmentNumber) return true;
                    if (cParty.AddressPropertyNumber != pParty.AddressPropertyNumber) return true;
                    if (cParty.AddressProvince != pParty.AddressProvince) return true;
                    if (cParty.AddressCommune != pParty.AddressCommune) return true;
                    if (cParty.AddressCounty != pParty.AddressCounty) return true;
                    if (cParty.AddressCountry != pParty.AddressCountry) return true;
                    if (cParty.AddressCity != pParty.AddressCity) return true;
                    if (cParty.AddressStreet != pParty.AddressStreet) return true;
                    if (cParty.AddressZipCode != pParty.AddressZipCode) return true;
                    if (cParty.NIP != pParty.NIP) return true;
                    if (cParty.REGON != pParty.REGON) return true;
                    if (cParty.NationalIdNumber != pParty.NationalIdNumber) return true;
                    if (cParty.PersonFirstName != pParty.PersonFirstName) return true;
                    if (cParty.PersonLastName != pParty.PersonLastName) return true;
                    if (cParty.IsConsortium != pParty.IsConsortium) return true;
                    if (cParty.PartyType != pParty.PartyType) return true;
                    if (cParty.InformationConfidentialityExclusionLegalBasis != pParty.InformationConfidentialityExclusionLegalBasis) return true;
                    if (cParty.InformationConfidentialityExclusionLegalBasisOther != pParty.InformationConfidentialityExclusionLegalBasisOther) return true;
                    if (cParty.InformationConfidentialityExclusionAuthority != pParty.InformationConfidentialityExclusionAuthority) return true;
                }
            }

            // Reached when the counts match and no compared pair differed.
            return false; // All parties matched
        }
    }
}
