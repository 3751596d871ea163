/*
 * Syncs an issue's links to documents, cost centers, products, projects and service companies so
 * they match a requested id list, and reports each link it adds or removes. Every update method
 * follows the same path: load the issue's current relations of one kind, diff them against the
 * requested ids, add an IssueRelation row per new id, remove rows whose target is no longer
 * requested, and record an AttributeChange for each step. Adds run before removes, so the returned
 * list holds all additions first, then all removals. The injected context supplies the
 * repositories, DralaDexId and UserLanguage.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;

public partial class IssueRelationService
{
	/// <summary>
	/// Every update method reads its repositories and its DralaDexId and UserLanguage values
	/// through this context, so a relation row is stamped with whatever values the context holds
	/// when the method runs.
	/// </summary>
	private DAOContext context;
	private readonly ICallingUserService callingUserService;
	private readonly IServiceProvider serviceProvider;

	public IssueRelationService( DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider )
	{
		this.context = context;
		this.callingUserService = callingUserService;
		this.serviceProvider = serviceProvider;
	}

	/// <summary>
	/// Makes the issue's document links equal documentIds and returns one change per link added or
	/// removed; an empty list removes every existing document link, and a null list throws from
	/// LINQ before anything is written.
	/// </summary>
	public async Task<List<AttributeChange>> UpdateDocuments( Guid issueId, List<Guid> documentIds )
	{
		List<AttributeChange> changes = new();

		// Get existing document relations
		var documentRelations = await context.IssueRelationRepository.GetIssueDocumentRelations(issueId);
		var existingDocuments = documentRelations.Data;

		// Determine what to add and remove
		var docsToAdd = documentIds.Where(id => !existingDocuments.Any(d => d.DocumentId == id)).ToList();
		// Because lifted equality never matches null with a Guid, an existing relation with no
		// DocumentId is never among the requested ids and lands here.
		var docsToRemove = existingDocuments.Where(d => !documentIds.Any(id => id == d.DocumentId)).ToList();
		// Get all document names for the documents to add and remove
		var allDocumentIds = existingDocuments.Select(d => d.DocumentId.Value)
						.Concat(docsToAdd)
						.Concat(docsToRemove.Select(d => d.DocumentId.Value))
						.ToList();
		// One batched fetch serves the names for both loops; in the example the id list is
		// A,B,C,A, because removed ids also appear among the existing ones, and the .Value calls
		// above require every existing relation to carry a DocumentId.
		var allDocuments = (await context.DocumentRepository.GetAsync(allDocumentIds, new DataQuery())).Data;

		// Add new documents
		foreach (var docId in docsToAdd)
		{
			var relation = new Domain.Entities.HelpDesk.IssueRelation
			{
				Id = Guid.NewGuid(),
				IssueId = issueId,
				DocumentId = docId,
				DralaDexId = context.DralaDexId,
				CreatedDate = DateTime.UtcNow,
			};
			await context.IssueRelationRepository.AddAsync(relation);
			// First throws InvalidOperationException when the batch fetch did not return this id,
			// which stops the loop after earlier AddAsync calls have already run.
			var doc = allDocuments.First(d => d.Id == docId);
			// The document's Number, not a name, is the label recorded in the change.
			changes.Add(AddAttribute(docId, doc.Number, SystemAttributeCode.IssueDocuments));
		}

		// Remove documents
		foreach (var doc in docsToRemove)
		{
			await context.IssueRelationRepository.RemoveAsync(doc.Id);
			var docEntity = allDocuments.First(d => d.Id == doc.DocumentId);
			changes.Add(RemoveAttribute(doc.Id, docEntity.Number, SystemAttributeCode.IssueDocuments));
		}

		// Return list of changes
		return changes;
	}

	/// <summary>
	/// Same diff-then-apply pattern as UpdateDocuments, applied to cost center relations and
	/// labelled with each cost center's Name.
	/// </summary>
	public async Task<List<AttributeChange>> UpdateCostCenters( Guid issueId, List<Guid> costCentersIds )
	{
		List<AttributeChange> changes = new();

		// Get existing cost center relations
		var documentRelations = await context.IssueRelationRepository.GetIssueCostCenterRelations(issueId);
		var existingCostCenters = documentRelations.Data;

		// Determine what to add and remove
		var costCentersToAdd = costCentersIds.Where(id => !existingCostCenters.Any(d => d.CostCenterId == id)).ToList();
		var costCentersToRemove = existingCostCenters.Where(d => !costCentersIds.Any(id => id == d.CostCenterId)).ToList();

		// Existing relations must all have CostCenterId set, otherwise .Value throws before any
		// add or remove runs.
		var allCostCentersIds = existingCostCenters.Select(d => d.CostCenterId.Value)
						.Concat(costCentersToAdd)
						.Concat(costCentersToRemove.Select(d => d.CostCenterId.Value))
						.ToList();
		var allCostCenters = (await context.CostCenterRepository.GetAsync(allCostCentersIds, new DataQuery())).Data;

		// Add new cost centers
		foreach (var costCenterId in costCentersToAdd)
		{
			var relation = new Domain.Entities.HelpDesk.IssueRelation
			{
				Id = Guid.NewGuid(),
				IssueId = issueId,
				CostCenterId = costCenterId,
				DralaDexId = context.DralaDexId,
				CreatedDate = DateTime.UtcNow,
			};
			await context.IssueRelationRepository.AddAsync(relation);

			// Add change record
			var costCenter = allCostCenters.First(d => d.Id == costCenterId);
			changes.Add(AddAttribute(costCenterId, costCenter.Name, SystemAttributeCode.IssueCostCenters));
		}

		// Remove cost centers
		foreach (var doc in costCentersToRemove)
		{
			await context.IssueRelationRepository.RemoveAsync(doc.Id);

			// Add change record
			var costCenter = allCostCenters.First(d => d.Id == doc.CostCenterId);
			changes.Add(RemoveAttribute(doc.Id, costCenter.Name, SystemAttributeCode.IssueCostCenters));
		}

		// Return list of changes
		return changes;
	}

	/// <summary>
	/// Same diff-then-apply pattern for product relations; product names are localized, so the
	/// labels depend on the context's UserLanguage.
	/// </summary>
	public async Task<List<AttributeChange>> UpdateProducts( Guid issueId, List<Guid> productIds )
	{
		List<AttributeChange> changes = new();

		// Get existing product relations
		var productRelationResult = await context.IssueRelationRepository.GetIssueProducts(issueId);
		var existingProducts = productRelationResult.Data;

		// Determine what to add and remove
		var productsToAdd = productIds.Where(id => !existingProducts.Any(p => p.ProductId == id)).ToList();
		var productsToRemove = existingProducts.Where(p => !productIds.Any(id => id == p.ProductId)).ToList();

		// Get product names for logging
		var allProductsIds = existingProducts.Select(d => d.ProductId.Value)
						.Concat(productsToAdd)
						.Concat(productsToRemove.Select(d => d.ProductId.Value))
						.ToList();
		var allProducts = (await context.ProductRepository.GetAsync(allProductsIds, new DataQuery())).Data;

		// Add new products
		foreach (var productId in productsToAdd)
		{
			var relation = new Domain.Entities.HelpDesk.IssueRelation
			{
				Id = Guid.NewGuid(),
				IssueId = issueId,
				ProductId = productId,
				DralaDexId = context.DralaDexId,
				CreatedDate = DateTime.UtcNow,
			};
			await context.IssueRelationRepository.AddAsync(relation);

			// Add change record
			var product = allProducts.First(p => p.Id == productId);
			// When the product has no Name, the null-conditional passes null as the label instead
			// of throwing.
			changes.Add(AddAttribute(productId, product.Name?.GetText(context.UserLanguage), SystemAttributeCode.IssueProducts));
		}

		// Remove products
		foreach (var productRelation in productsToRemove)
		{
			await context.IssueRelationRepository.RemoveAsync(productRelation.Id);

			// Add change record
			var product = allProducts.First(p => p.Id == productRelation.ProductId);
			changes.Add(RemoveAttribute(productRelation.Id, product.Name?.GetText(context.UserLanguage), SystemAttributeCode.IssueProducts));
		}

		// Return list of changes
		return changes;
	}

	/// <summary>
	/// Same diff-then-apply pattern for project relations, with names fetched through
	/// ProjectDAORepository in one batch.
	/// </summary>
	public async Task<List<AttributeChange>> UpdateProjects( Guid issueId, List<Guid> projectIds )
	{
		List<AttributeChange> changes = new();

		// Get existing project relations
		var projectRelationResult = await context.IssueRelationRepository.GetIssueProjects(issueId);
		var existingProjects = projectRelationResult.Data;

		// Determine what to add and remove
		var projectsToAdd = projectIds.Where(id => !existingProjects.Any(p => p.ProjectId == id)).ToList();
		var projectsToRemove = existingProjects.Where(p => !projectIds.Any(id => id == p.ProjectId)).ToList();

		// Get project names for logging
		var allProjectsIds = existingProjects.Select(d => d.ProjectId.Value)
						.Concat(projectsToAdd)
						.Concat(projectsToRemove.Select(d => d.ProjectId.Value))
						.ToList();
		var allProjects = (await context.ProjectDAORepository.GetAsync(allProjectsIds, new DataQuery())).Data;

		// Add new projects
		foreach (var projectId in projectsToAdd)
		{
			var relation = new Domain.Entities.HelpDesk.IssueRelation
			{
				Id = Guid.NewGuid(),
				IssueId = issueId,
				ProjectId = projectId,
				DralaDexId = context.DralaDexId,
				CreatedDate = DateTime.UtcNow,
			};
			await context.IssueRelationRepository.AddAsync(relation);

			// Add change record
			var project = allProjects.First(p => p.Id == projectId);
			changes.Add(AddAttribute(projectId, project.Name, SystemAttributeCode.IssueProjects));
		}

		// Remove projects
		foreach (var projectRelation in projectsToRemove)
		{
			await context.IssueRelationRepository.RemoveAsync(projectRelation.Id);

			// Add change record
			var project = allProjects.First(p => p.Id == projectRelation.ProjectId);
			changes.Add(RemoveAttribute(projectRelation.Id, project.Name, SystemAttributeCode.IssueProjects));
		}

		// Return list of changes
		return changes;
	}

	/// <summary>
	/// Unlike the other kinds, service company relations are organization relations filtered by the
	/// ServiceCompany context code, and names are fetched per organization rather than in a batch.
	/// </summary>
	public async Task<List<AttributeChange>> UpdateServiceCompanies( Guid issueId, List<Guid> serviceCompaniesIds )
	{
		List<AttributeChange> changes = new();

		// Get existing service companies relations
		var serviceCompaniesRelationResult = await context.IssueRelationRepository.GetIssueOrganizationRelations(issueId, OrganizationRelationContextCode.ServiceCompany);
		var existingServiceComaniesIds = serviceCompaniesRelationResult.Data;

		// Determine what to add and remove
		var serviceCompaniesToAdd = serviceCompaniesIds.Where(id => !existingServiceComaniesIds.Any(s => s.OrganizationId == id)).ToList();
		var serviceCompaniesToRemove = existingServiceComaniesIds.Where(s => !serviceCompaniesIds.Any(id => id == s.OrganizationId)).ToList();

		// Looked up once before the loop and shared by every new relation as its
		// IssueRelationContextId; this call runs even when nothing is to be added.
		var issueRelationContextResult = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(OrganizationRelationContextCode.ServiceCompany);
		var relationContextId = issueRelationContextResult;

		// Add new service companies
		foreach (var serviceCompanyId in serviceCompaniesToAdd)
		{
			// This relation sets neither Id nor DralaDexId, unlike the other kinds, so
			// whatever AddAsync does with unset values applies here.
			var relation = new Domain.Entities.HelpDesk.IssueRelation
			{
				IssueId = issueId,
				OrganizationId = serviceCompanyId,
				IssueRelationContextId = relationContextId,
				CreatedDate = DateTime.UtcNow,
			};
			await context.IssueRelationRepository.AddAsync(relation);
			// One name lookup per added company, so n additions cost n extra repository calls
			// after their AddAsync calls.
			var serviceCompanyName = await context.OrganizationsRepository.GetOrganizationName(serviceCompanyId);
			changes.Add(AddAttribute(serviceCompanyId, serviceCompanyName, SystemAttributeCode.IssueServiceCompanies));
		}

		// Remove service companies
		foreach (var serviceCompanyRelation in serviceCompaniesToRemove)
		{
			await context.IssueRelationRepository.RemoveAsync(serviceCompanyRelation.Id);
			// .Value requires the relation to have an OrganizationId; a relation without one is
			// still selected for removal, because null never equals a requested id.
			var serviceCompanyName = await context.OrganizationsRepository.GetOrganizationName(serviceCompanyRelation.OrganizationId.Value);
			changes.Add(RemoveAttribute(serviceCompanyRelation.Id, serviceCompanyName, SystemAttributeCode.IssueServiceCompanies));
		}

		// Return list of changes
		return changes;
	}
}
