/*
 * Loads a CI relation by ID and prepares its attribute values for display before mapping it to
 * CIRelationDto. Related includes are widened for relation-type names, and all dictionary
 * definitions with their values are fetched once. Each attribute's StringValue is then filled from
 * dictionary lookups or string lists, and the mapping step adds relation-type names translated
 * into the user's language.
 */
using System;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System.Linq;
using System.Collections.Generic;
using AutoMapper.QueryableExtensions;
using AutoMapper.Internal;
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetCIRelationQueryHandler(
	DAOContext context,
	IMapper mapper) :
	GetQueryHandler<GetCIRelationQuery, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper)
{
	protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository() =>
		this._context.CIRelationRepository;

	public override async Task<ICommandResult> Handle(GetCIRelationQuery request, CancellationToken cancellationToken)
	{
		// When the caller asks for RelationType, its Name and InverseName entries are added too,
		// because the translation step below reads them.
		if(request.With?.Contains("RelationType") == true)
		{
			request.AddWith("RelationType.Name.Entries");
			request.AddWith("RelationType.InverseName.Entries");
		}
		var result = await GetReadDAORepository().GetAsync(request.Id, request);
		List<Domain.Entities.CMDB.Relations.CIRelation> relations = result.Data;

		//Dictionary values
		DataQuery dictionaryQuery = new DataQuery();
		// One query loads every dictionary definition with its values, so the lookups below run in
		// memory instead of once per attribute.
		dictionaryQuery.AddWith("Values");
		List<DictionaryDefinition> dictionaryDefinitions = (await this._context.DictionaryDefinitionRepository.GetAllAsync(dictionaryQuery)).Data;

		foreach (var relation in relations)
		{
			relation.MapDictionaryAttributes();	
			foreach (var attribute in relation.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
			{
				// A dictionary attribute with a chosen value gets that value's text; if the
				// definition or the value is missing, StringValue becomes null.
				var value = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
				attribute.StringValue = value;
			}

			// Runs after the single-value loop, so for select controls this result overwrites it.
			// The join keeps the order of DictionaryValueIds and drops IDs with no matching value:
			// IDs [a, x, b] with values only for a and b give "A,B". A missing definition yields
			// an empty string.
			foreach (var attribute in relation.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect)))
			{
				List<DictionaryValue> dictionaryValue = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;

				attribute.StringValue = dictionaryValue == null ? string.Empty : string.Join(",",
				(attribute.DictionaryValueIds ?? new List<Guid>()).Join(
					dictionaryValue,
					id => id,
					val => val.Id,
					(id, val) => val.Value
					)
				);
			}
			foreach (var attribute in relation.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect)))
			{
				// String select attributes show their list joined by commas; a null list gives an
				// empty string.
				attribute.StringValue = string.Join(",", attribute.StringValueList ?? new List<string>());
			}
		}

		return new CommandResult(result.Convert((x) =>
		{
			var ciRelation = mapper.Map<CIRelationDto>(x);
			// Translated names are filled only when the mapped DTO carries a relation type; the
			// entity side is null-checked as well.
			if (ciRelation.RelationType != null)
			{
				ciRelation.RelationType.NameTranslated = x.RelationType?.Name?.GetText(_context.UserLanguage);
				ciRelation.RelationType.InverseNameTranslated = x.RelationType?.InverseName?.GetText(_context.UserLanguage);
			}
			return ciRelation;
		}));
	}
}
