/*
 * Keeps an organization's relation rows in step with a requested set of linked ids, and creates
 * relations to contract billing rates. UpdateSLAContracts and UpdateContacts read the current
 * relations, add a row for each requested id not yet linked, and remove each row whose id is no
 * longer requested, so the stored set ends up matching the input. The billing-rate methods add or
 * remove OrganizationRelation rows that point at an OrganizationContractBillingRate, one row per
 * organization. Every method works through the repositories of the shared DAOContext and stamps
 * new rows with its DralaDexId; none of them calls CommitAsync.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.Organizations;
    /// <summary>
    /// Holds no state besides the injected context, so each call works only on what the
    /// repositories return at that moment.
    /// </summary>
    public class OrganizationRelationService
    {
        private DAOContext context;
        public OrganizationRelationService(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Example: existing relations for contracts {A, B} and slaContractIds {B, C} add a
        /// relation for C and remove the one for A, leaving B untouched. Both comparisons are
        /// linear scans, so cost grows with existing times requested. A Guid that appears twice in
        /// slaContractIds and is not yet linked is added once per occurrence.
        /// </summary>
        public async Task UpdateSLAContracts(Guid organizationId, List<Guid> slaContractIds)
        {
            DataAccessResult<OrganizationRelation> result = await context.OrganizationRelationRepository.GetOrganizationSLAContractRelations(organizationId);

            // When Data is an empty list, every requested id is added and nothing is removed.
            List<OrganizationRelation> existingSLAContracts = result.Data;

            // Find SLA Contracts to Add
            var slaContractsToAdd = slaContractIds.Where(id => !existingSLAContracts.Any(d => d.SLAContractId == id)).ToList();

            // Find SLA Contracts to Remove
            var slaContractsToRemove = existingSLAContracts.Where(d => !slaContractIds.Any(id => id == d.SLAContractId)).ToList();

            // Add missing relations
            foreach (var slaContractId in slaContractsToAdd)
            {
                var newRelation = new OrganizationRelation
                {
                    Id = Guid.NewGuid(),
                    OrganizationId = organizationId,
                    SLAContractId = slaContractId,
                    DralaDexId = context.DralaDexId,
                    CreatedDate = DateTime.Now
                };

                await context.OrganizationRelationRepository.AddAsync(newRelation);
            }

            // Remove detached relations
            foreach (var relation in slaContractsToRemove)
            {
                // Removal is by the relation row's own Id, not by the contract id.
                await context.OrganizationRelationRepository.RemoveAsync(relation.Id);
            }
        }

        /// <summary>
        /// Uses the same add/remove diffing as UpdateSLAContracts, over ContactRelation rows keyed
        /// by ContactId. An empty contactIds list removes all of the organization's contact
        /// relations.
        /// </summary>
        public async Task UpdateContacts(Guid organizationId, List<Guid> contactIds)
        {

            DataAccessResult<ContactRelation> existingContactsResult = await context.ContactRelationRepository.GetOrganizationContactRelations(organizationId);

            List<ContactRelation> existingRelations = existingContactsResult.Data;

            var contactsToAdd = contactIds.Where(id => !existingRelations.Any(d => d.ContactId == id)).ToList();

            // Find contact relations to remove
            var relationsToRemove = existingRelations.Where(d => !contactIds.Any(id => id == d.ContactId)).ToList();

            // Add missing relations
            foreach (var contactId in contactsToAdd)
            {
                var newRelation = new ContactRelation
                {
                    Id = Guid.NewGuid(),
                    ContactId = contactId,
                    OrganizationId = organizationId,
                    DralaDexId = context.DralaDexId,
                    CreatedDate = DateTime.UtcNow
                };

                await context.ContactRelationRepository.AddAsync(newRelation);
            }

            // Remove detached relations
            foreach (var relation in relationsToRemove)
            {
                await context.ContactRelationRepository.RemoveAsync(relation.Id);
            }
        }

        /// <summary>
        /// Adds one relation per organization id without looking for existing ones, so calling it
        /// twice for the same pair stores two rows.
        /// </summary>
        public async Task AddOrganizationContractBillingRateRelations(List<Guid> organizationIds, Guid organizationContractBillingRateId)
        {
            foreach (var org in organizationIds)
            {
                await this.context.OrganizationRelationRepository.AddAsync(new()
                {
                    Id = Guid.NewGuid(),
                    OrganizationId = org,
                    OrganizationContractBillingRateId = organizationContractBillingRateId,
                    DralaDexId = context.DralaDexId,
                    CreatedDate = DateTime.Now
                });
            }
        }

        public async Task DetachOrganizationContractBillingRateRelation(Guid organizationId, Guid organizationContractBillingRateId)
        {
            // The lookup returns a nullable relation id. When no relation links the pair, nothing
            // is removed and no error is raised.
            var relationId = context.OrganizationRelationRepository.FindOrganizationContractBillingRateRelation(organizationId, organizationContractBillingRateId);
            if (relationId.HasValue)
                await this.context.OrganizationRelationRepository.RemoveAsync(relationId.Value);
        }

        public async Task CreateOrganizationContractBillingRateWithRelations(List<Guid> organizationIds, OrganizationContractBillingRateDto organizationContractBillingRate)
        {
            // The Id is generated here so the relations added below can point at it right away.
            var contractBillingRate = new OrganizationContractBillingRate
            {
                Id = Guid.NewGuid(),
                Name = organizationContractBillingRate.Name,
                BillingKind = organizationContractBillingRate.BillingKind,
                BillingPeriod = organizationContractBillingRate.BillingPeriod,
                SubscriptionAmount = organizationContractBillingRate.SubscriptionAmount,
                HourlyAmount = organizationContractBillingRate.HourlyAmount,
                HourlyAmountOvertime = organizationContractBillingRate.HourlyAmountOvertime,
                HoursLimit = organizationContractBillingRate.HoursLimit,
                SubscriptionHoursLimit= organizationContractBillingRate.SubscriptionHoursLimit,
                HourlyBillingRounding = organizationContractBillingRate.HourlyBillingRounding,
                UnitDurationInMinutes = organizationContractBillingRate.UnitDurationInMinutes,
                DralaDexId = context.DralaDexId
            };

            // The rate is added before its relations, which carry contractBillingRate.Id as their
            // OrganizationContractBillingRateId.
            await this.context.OrganizationContractBillingRateRepository.AddAsync(contractBillingRate);

            foreach (var org in organizationIds)
            {
                await this.context.OrganizationRelationRepository.AddAsync(new()
                {
                    Id = Guid.NewGuid(),
                    OrganizationId = org,
                    OrganizationContractBillingRateId = contractBillingRate.Id,
                    DralaDexId = context.DralaDexId,
                    CreatedDate = DateTime.Now
                });
            }
        }
    }
}
