using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<List<ELRENOEnovaReportItem>> GetELRENOEnovaReportData(string userId, DateTime dateFrom, DateTime dateTo,
            List<Guid> categoryIds, List<Guid> ouIds)
        {
            // The context is created for the given user and disposed when the method returns. The
            // query must be fully materialised before then.
            using var context = _contextFactory.CreateDbContext(userId);
            var query = context.Issues.AsQueryable();
            // Only cases linked to an Enova order are reported. Both null and empty references are
            // excluded.
            query = query.Where(x => x.EnovaOrderRefId != null && x.EnovaOrderRefId != "");

            // Only the date part of CreatedAt is compared, so dateTo includes its whole day. A
            // case created late in the evening of the dateTo day still matches.
            query = query.Where(x => x.CreatedAt.Date >= dateFrom && x.CreatedAt.Date <= dateTo);

            // A null or empty list means no category filter, not "match nothing".
            if (categoryIds != null && categoryIds.Count > 0)
                query = query.Where(x => categoryIds.Contains(x.IssueCategoryId));
            if (ouIds != null && ouIds.Count > 0)
                query = query.Where(x => ouIds.Contains(x.EnovaOrganisationId));

            // Global query filters on the context are not applied, so this report can include rows
            // that other queries on Issues would hide.
            List<IssueEF> data = await query
                .IgnoreQueryFilters()
                .AsNoTracking()
                .ToListAsync();

            List<ELRENOEnovaReportItem> items = new List<ELRENOEnovaReportItem>();

            // The domain mapping is only used to read the reference number. One mapper instance
            // serves the whole loop.
            MapperPerProfile mapper = new MapperPerProfile(MapperPerProfile.MapperProfile.Entity2Domain);
            foreach (IssueEF item in data)
            {
                ELRENOEnovaReportItem model = item.Map<ELRENOEnovaReportItem>();
                Issue di = mapper.Map<Issue>(item);
                // A case counts as registered through the app only when it has a CreatedElasticId.
                // A null or empty value means web.
                if (item.CreatedElasticId.IsNullOrEmpty())
                {
                    model.RegisteredBy = "Web";
                }
                else
                {
                    model.RegisteredBy = "App";
                }

                model.IssueNumber = di.EnovaReference;
                items.Add(model);
            }

            // Master data is loaded once per entitlement before the row loop, not once per row, so
            // the number of lookups does not grow with the report size.
            Dictionary<Guid, List<object>> allQuarantineEntities = new Dictionary<Guid, List<object>>();
            Dictionary<Guid, List<object>> allRiskScaleEntities = new Dictionary<Guid, List<object>>();

            foreach (Guid entitlement in ModulesConstants.QuarantineFeatureEntitlements)
            {
                // Dictionary.Add throws if the same entitlement Guid appears twice in
                // QuarantineFeatureEntitlements.
                allQuarantineEntities.Add(entitlement, await _masterDataDAO.GetAllQuarantineObjects(entitlement));
            }

            foreach (Guid entitlement in ModulesConstants.RiskScaleFeatureEntitlements)
            {
                // Dictionary.Add throws if the same entitlement Guid appears twice in
                // RiskScaleFeatureEntitlements.
                allRiskScaleEntities.Add(entitlement, await _masterDataDAO.GetAllRiskScaleObjects(entitlement));
            }

            foreach (ELRENOEnovaReportItem item in items)
            {
                foreach (KeyValuePair<Guid, List<object>> entity in allQuarantineEntities)
                {
                    Guid iid = entity.Key;
                    // The list is reinterpreted as dynamic, so ReferenceId, Value and ValueText
                    // are bound at runtime. An element without these members throws a
                    // RuntimeBinderException rather than failing to compile.
                    List<dynamic> all = entity.Value;
                    // Only the first object per entitlement is taken. Each row therefore gets at
                    // most one quarantine value per entitlement, and extra matches are ignored.
                    dynamic quarObj = all.FirstOrDefault(x => x.ReferenceId == item.Id);
                    if (quarObj != null)
                    {
                        QuarRiscValue data1 = new QuarRiscValue();
                        data1.FunctionalityId = iid;
                        data1.Value = quarObj.Value;
                        data1.ReferenceId = quarObj.ReferenceId;
                        data1.ValueText = quarObj.ValueText;
                        item.QuarantineValues.Add(data1);
                    }
                }


                foreach (KeyValuePair<Guid, List<object>> entity in allRiskScaleEntities)
                {
                    Guid iid = entity.Key;
                    List<dynamic> all = entity.Value;
                    // As with quarantine, each row gets at most one risk-scale value per
                    // entitlement.
                    dynamic riskObj = all.FirstOrDefault(x => x.ReferenceId == item.Id);
                    if (riskObj != null)
                    {
                        QuarRiscValue data1 = new QuarRiscValue();
                        data1.FunctionalityId = iid;
                        data1.Value = riskObj.Value;
                        data1.ReferenceId = riskObj.ReferenceId;
                        data1.ValueText = riskObj.ValueText;
                        item.RiskScaleValues.Add(data1);
                    }
                }
            }

            // IssueNumber is a string, so the order is textual rather than numeric. For example,
            // "9" sorts before "10" in descending order. Rows with a null number come last.
            return items.OrderByDescending(x => x.IssueNumber).ToList();
        }

        public async Task<List<ELRENOAccidentInOperationItem>> GetELRENOAccidentInOperationReportData(string userId, DateTime dateFrom, DateTime dateTo, List<Guid> categoryIds,
            List<Guid> ouIds)
        {
            using var context = _contextFactory.CreateDbContext(userId);
            var query = context.Issues.AsQueryable();
            query = query
                .Where(x => x.CreatedAt >= dateFrom && x.CreatedAt <= dateTo);

            if (categoryIds != null && categoryIds.Count > 0)
                query = query.Where(x => categoryIds.Contains(x.IssueCategoryId));
            if (ouIds != null && ouIds.Count > 0)
                query = query.Where(x => ouIds.Contains(x.EnovaOrganisationId));

            List<IssueEF> data = await query
                .IgnoreQueryFilters()
                .AsNoTracking()
                .ToListAsync();

            List<ELRENOAccidentInOperationItem> items = new List<ELRENOAccidentInOperationItem>();

            MapperPerProfile mapper = new MapperPerProfile(MapperPerProfile.MapperProfile.Entity2Domain);
            foreach (IssueEF item in data)
            {
                ELRENOAccidentInOperationItem model = item.Map<ELRENOAccidentInOperationItem>();
                Issue di = mapper.Map<Issue>(item);
                if (item.CreatedElasticId.IsNullOrEmpty())
                {
                    model.RegisteredBy = "Web";
                }
                else
                {
                    model.RegisteredBy = "App";
                }

                model.IssueNumber = di.EnovaReference;

                // The component is copied field by field only when the entity has one. This relies
                // on the mapped model already holding a ConsequenceCompInjuryOrDmg instance; a
                // null there would throw here.
                if (item.ConsequenceCompInjuryOrDmg is not null)
                {
                    model.ConsequenceCompInjuryOrDmg.HasEmployee = item.ConsequenceCompInjuryOrDmg.HasEmployee;
                    model.ConsequenceCompInjuryOrDmg.HasCustomer = item.ConsequenceCompInjuryOrDmg.HasCustomer;
                    model.ConsequenceCompInjuryOrDmg.HasContractor = item.ConsequenceCompInjuryOrDmg.HasContractor;
                    model.ConsequenceCompInjuryOrDmg.HasVisitor = item.ConsequenceCompInjuryOrDmg.HasVisitor;
                    model.ConsequenceCompInjuryOrDmg.HasOther = item.ConsequenceCompInjuryOrDmg.HasOther;
                    model.ConsequenceCompInjuryOrDmg.Id = item.ConsequenceCompInjuryOrDmg.Id;
                    model.ConsequenceCompInjuryOrDmg.IssueId = item.ConsequenceCompInjuryOrDmg.IssueId;
                }


                items.Add(model);
            }

            Dictionary<Guid, List<object>> allQuarantineEntities = new Dictionary<Guid, List<object>>();
            Dictionary<Guid, List<object>> allRiskScaleEntities = new Dictionary<Guid, List<object>>();

            foreach (Guid entitlement in ModulesConstants.QuarantineFeatureEntitlements)
            {
                allQuarantineEntities.Add(entitlement, await _masterDataDAO.GetAllQuarantineObjects(entitlement));
            }

            foreach (Guid entitlement in ModulesConstants.RiskScaleFeatureEntitlements)
            {
                allRiskScaleEntities.Add(entitlement, await _masterDataDAO.GetAllRiskScaleObjects(entitlement));
            }

            // Quarantine and risk-scale values are attached in two separate passes here. The
            // result matches the single pass in the Enova report.
            foreach (ELRENOAccidentInOperationItem item in items)
            {
                foreach (KeyValuePair<Guid, List<object>> entity in allQuarantineEntities)
                {
                    Guid iid = entity.Key;
                    List<dynamic> all = entity.Value;
                    dynamic quarObj = all.FirstOrDefault(x => x.ReferenceId == item.Id);
                    if (quarObj != null)
                    {
                        QuarRiscValue data1 = new QuarRiscValue();
                        data1.FunctionalityId = iid;
                        data1.Value = quarObj.Value;
                        data1.ReferenceId = quarObj.ReferenceId;
                        data1.ValueText = quarObj.ValueText;
                        item.QuarantineValues.Add(data1);
                    }
                }
            }

            foreach (ELRENOAccidentInOperationItem item in items)
            {
                foreach (KeyValuePair<Guid, List<object>> entity in allRiskScaleEntities)
                {
                    Guid iid = entity.Key;
                    List<dynamic> all = entity.Value;
                    dynamic riskObj = all.FirstOrDefault(x => x.ReferenceId == item.Id);
                    if (riskObj != null)
                    {
                        QuarRiscValue data1 = new QuarRiscValue();
                        data1.FunctionalityId = iid;
                        data1.Value = riskObj.Value;
                        data1.ReferenceId = riskObj.ReferenceId;
                        data1.ValueText = riskObj.ValueText;
                        item.RiskScaleValues.Add(data1);
                    }
                }
            }

            return items.OrderByDescending(x => x.IssueNumber).ToList();
        }
    }
}
