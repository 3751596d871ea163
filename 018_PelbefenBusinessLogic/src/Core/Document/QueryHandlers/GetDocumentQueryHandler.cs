/*
 * Loads documents by id and fills in the related data the caller asked for, then returns them as
 * DocumentDto objects. Handle first takes the relation names it resolves itself out of the
 * request's With list and adds the includes that the repository must load. After one repository
 * read, it turns dictionary and list attribute values into comma-joined display text, using
 * dictionary definitions fetched once and shared across documents. Each requested relation is then
 * filled either from relation rows already loaded or by one repository call per document. Later
 * steps can replace earlier ones: ContractorOrganization and ContractingOrganizations are set from
 * relation rows first and then from the organizations repository when those names were requested.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers;

public class GetDocumentQueryHandler : GetQueryHandler<GetDocumentQuery, Domain.Entities.Core.Documents.Document>
{
	public GetDocumentQueryHandler( DAOContext context, IMapper mapper ) : base( context, mapper )
	{ }

	/// <summary>
	/// Gives the base query handler the document repository to read from.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository()
	{
		return _context.DocumentRepository;
	}

	public override async Task<ICommandResult> Handle( GetDocumentQuery request, CancellationToken cancellationToken )
	{
		// Remove both reports whether a name was requested and takes it out of With, so the
		// repository never gets these names as includes; when With is null every flag is false.
		var includeCostCenters = request.With?.Remove( "CostCenters" ) ?? false;
		var includeFileAttachments = request.With?.Remove( "FileAttachments" ) ?? false;
		var includeSLA = request.With?.Remove( "SLADefinition" ) ?? false;
		var includeParent = request.With?.Remove( "ParentDocument" ) ?? false;
		var includeOrgaizations = request.With?.Remove( "Organizations" ) ?? false;
		var includeContacts = request.With?.Remove( "Contacts" ) ?? false;
		var includePersons = request.With?.Remove( "Persons" ) ?? false;
		var includeContractorOrg = request.With?.Remove( "ContractorOrganization" ) ?? false;
		var includeContractingOrg = request.With?.Remove( "ContractingOrganization" ) ?? false;
		var includeIssues = request.With?.Remove( "Issues" ) ?? false;
		var includeContractingOrgContacts = request.With?.Remove( "ContractingOrganizationContact" ) ?? false;
		var includeAssets = request.With?.Remove( "Assets" ) ?? false;
		var includeRecords = request.With?.Remove( "ProcessingActivities" ) ?? false;

		// These two includes are always added: the attribute loop below reads each value's
		// attribute data, and the organization and contact filters read
		// DocumentRelationContext.SystemCode.
		request.AddWith( "AttributeValues.Definition" );
		request.AddWith( "DocumentRelationDocument.DocumentRelationContext" );

		if ( includeParent )
			request.AddWith( "DocumentRelationDocument.ParentDocument" );
		if ( includePersons )
			request.AddWith( "DocumentRelationDocument.Person" );
		// Both contact flags need the same include, because both contact lists are built from the
		// same relation rows.
		if ( includeContacts || includeContractingOrgContacts )
			request.AddWith( "DocumentRelationDocument.Contact" );
		if ( includeOrgaizations )
			request.AddWith( "DocumentRelationDocument.Organization" );
		if ( includeSLA )
			request.AddWith( "DocumentRelationDocument.SLADefinition.Name.Entries" );

		var result = await _context.DocumentRepository.GetAsync( request.Id, request );

		var documents = result.Data;

		var query = new DataQuery();
		query.AddWith( "Values" );

		// All dictionary definitions are loaded with their values once, and this synchronous read
		// is shared by every document in the result.
		var dictionaryValues = _context.DictionaryDefinitionRepository.GetAllAsync( query ).Result.Data;
		foreach ( var x in documents )
		{
			x.MapDictionaryAttributes();

			// A single dictionary value gets the text of the matching entry, for example
			// definition D with value id V gives the Value of V in D, or null if D or V is not
			// found.
			foreach ( var attribute in x.AttributeValues.Where( x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue ) )
			{
				attribute.StringValue = dictionaryValues.FirstOrDefault( x => x.Id == attribute.Attribute.DictionaryDefinitionId )?.Values.FirstOrDefault( y => y.Id == attribute.DictionaryValueId )?.Value;
			}
			// For these control types this loop replaces whatever the previous loop set for the
			// same attribute.
			foreach ( var attribute in x.AttributeValues.Where( x => x.Attribute.DataType == AttributeDataType.DictionaryValue && ( x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect ) ) )
			{
				var ctx = attribute;
				// Attributes with no dictionary definition id keep the StringValue set earlier.
				if (ctx == null || ctx.Attribute?.DictionaryDefinitionId == null)
				{
					continue;
				}
				var list = dictionaryValues.FirstOrDefault( x => x.Id == attribute.Attribute.DictionaryDefinitionId )?.Values;

				// The Join keeps the order of DictionaryValueIds and drops ids with no match, so
				// ids [a, b] with a to "Red" and b to "Blue" give "Red,Blue"; a null id list gives
				// an empty string.
				attribute.StringValue = list == null ? string.Empty : string.Join( ",",
						( attribute.DictionaryValueIds ?? new List<Guid>() )
						.Join(
							list,
							id => id,
							val => val.Id,
							( id, val ) => val.Value
						) );
			}
			foreach ( var attribute in x.AttributeValues.Where( x => x.Attribute.DataType == AttributeDataType.String && ( x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect )) )
			{
				// String list controls are flattened to comma-separated text, and a null list
				// gives an empty string.
				attribute.StringValue = string.Join( ",", attribute.StringValueList ?? new List<string>() );
			}
		}

		// Issues, cost centers, attachments and assets each need a separate repository call for
		// every document.
		if ( includeIssues )
		{
			foreach ( var document in documents)
			{
				var issues = await _context.IssueRepository.GetAllAssociatedWithDocumentAsync( document!.Id, new DataQuery() );

				document.Issues = issues.Data;
			}

		}

		if( includeCostCenters )
		{
			foreach ( var document in documents )
			{
				var cc = await _context.CostCenterRepository.GetAllAssociatedWithDocumentAsync( document!.Id, new DataQuery() );

				document.CostCenters = cc.Data;
			}
		}

		if( includeFileAttachments )
		{
			foreach ( var document in documents )
			{
				var attachments = _context.FileResourceRepository.GetAllAssociatedWithDocument( document!.Id );
				document.FileAttachments = attachments.Data;
			}
		}

		if ( includeSLA )
		{
			foreach ( var document in documents )
			{
				// SLA definitions come from relation rows already loaded by the SLADefinition
				// include, so no extra query is made.
				document.SLADefinitions = document.DocumentRelationDocument.Where( x => x.SLADefinitionId.HasValue ).Select( x=> x.SLADefinition ).ToList();
			}
		}

		if ( includeAssets )
		{
			foreach ( var document in documents )
			{
				var assets = await _context.AssetRepository.GetAllRelatedWithDocument( document.Id );
				document.Assets = assets.Data;
			}
		}

		if ( includeParent )
		{
			foreach ( var document in documents )
			{
				// Parent documents come from relation rows that have a ParentDocumentId.
				document.ParentDocuments = document.DocumentRelationDocument.Where( x => x.ParentDocumentId.HasValue ).Select( x => x.ParentDocument ).ToList();
			}
		}

		if ( includeOrgaizations )
		{
			foreach ( var document in documents )
			{
				var currentDocument = document;
				// Organization relation rows are split into contractor and contracting lists by
				// their relation context system code.
				currentDocument.ContractorOrganization = currentDocument.DocumentRelationDocument.Where( x => x.OrganizationId != null && x.DocumentRelationContext?.SystemCode == DocumentOrganizationRelationContextCode.ContractorOrganization ).Select( x => x.Organization ).ToList();
				document.ContractingOrganizations = document.DocumentRelationDocument.Where( x => x.OrganizationId != null && x.DocumentRelationContext?.SystemCode == DocumentOrganizationRelationContextCode.ContractingOrganization ).Select( x => x.Organization ).ToList();
			}
		}

		if ( includeContacts || includeContractingOrgContacts )
		{
			foreach ( var document in documents )
			{
				var currentDocument = document;
				// Contact relation rows are split the same way, using the contact context codes.
				currentDocument.ContractorOrganizationContact = currentDocument.DocumentRelationDocument.Where( x => x.ContactId != null && x.DocumentRelationContext?.SystemCode == DocumentContactRelationContextCode.ContractorOrganizationContact ).Select( x => x.Contact ).ToList();
				currentDocument.ContractingOrganizationContact = currentDocument.DocumentRelationDocument.Where( x => x.ContactId != null && x.DocumentRelationContext?.SystemCode == DocumentContactRelationContextCode.ContractingOrganizationContact ).Select( x => x.Contact ).ToList();
			}
		}

		// When ContractorOrganization was requested, this replaces the list built from relation
		// rows above with the repository's result.
		if ( includeContractorOrg )
		{
			// The loop runs over a copy of the document list made by ToList.
			foreach ( var document in documents.ToList() )
			{
				var contractor = await _context.OrganizationsRepository.GetAllAssociatedWithDocument( document!.Id, DocumentOrganizationRelationContextCode.ContractorOrganization, new DataQuery() );

				document.ContractorOrganization = contractor.Data;
			}

		}

		// ContractingOrganizations is replaced the same way when ContractingOrganization was
		// requested.
		if ( includeContractingOrg )
		{
			foreach ( var document in documents.ToList() )
			{
				var contracting = await _context.OrganizationsRepository.GetAllAssociatedWithDocument( document!.Id, DocumentOrganizationRelationContextCode.ContractingOrganization, new DataQuery() );

				document.ContractingOrganizations = contracting.Data;
			}
		}

		if ( includeRecords )
		{
			foreach ( var document in documents.ToList() )
			{
				var record = await _context.ProcessingActivitiesRecord.GetAllAssociatedWithDocument( document!.Id );

				document.ProcessingActivities = record.Data;
			}
		}

		// The result is wrapped, and its document list is converted item by item into DTOs.
		var self = new CommandResult( result );

		self.Data = ( self.Data as List<Domain.Entities.Core.Documents.Document> )
		.ConvertAll( x=>
		{
			var dto = new DocumentDto();
			mapper.Map( x, dto );
			
			if ( dto.SLADefinitions != null )
            {
				foreach ( SLADefinitionDto sla in dto.SLADefinitions )
				{
					// Each mapped SLA definition also gets its name translated into the current
					// user's language.
					sla.NameTranslated = sla.Name?.GetText( _context.UserLanguage );
				}
			}
			return dto;
		} );

		return self;
	}
}
