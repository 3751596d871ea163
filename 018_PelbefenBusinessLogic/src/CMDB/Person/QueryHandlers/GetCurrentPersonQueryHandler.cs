/*
 * Finds the person for the request's login id, reloads that person's full record by id with the
 * request's options, fills display text for dictionary-backed and list-valued attributes, and can
 * attach contacts. The two reads run in order because the second needs the Id from the first, and
 * an empty result from either ends the call with that read's result. MapDictionaryAttributes loads
 * all dictionary definitions once, then rewrites StringValue in three passes, where a later pass
 * replaces an earlier one's text.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Person.QueryHandlers;

public class GetCurrentPersonQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService)
    : GetQueryHandler<GetCurrentPersonQuery, Domain.Entities.Users.Person>(context, mapper)
{
    private readonly UserConditionalGroupService conditionalService = conditionalService;

    protected override IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
    {
        return _context.PersonDAORepository;
    }

    public override async Task<ICommandResult> Handle(GetCurrentPersonQuery request, CancellationToken cancellationToken)
    {
        // Remove returns true only when "Contacts" was in With. It also drops that entry before
        // the request goes to GetAsync, so contacts are fetched separately at the end. A null With
        // counts as false.
        var withContacts = request.With?.Remove("Contacts") ?? false;

        // First: resolve the domain Person from login id.
        var loginResult = await _context.PersonDAORepository.GetForLoginIdAsync(request.LoginId);
        var domainPerson = loginResult.Data.FirstOrDefault();

        // With no person for this login, the login lookup's own result is returned and the second
        // read is skipped.
        if (domainPerson == null)
            return new CommandResult(loginResult);

        // Second: load the full Person record for this user.
        var result = await _context.PersonDAORepository.GetAsync(domainPerson.Id, request);
        var currentPerson = result.Data.FirstOrDefault();

        if (currentPerson == null)
            return new CommandResult(result);

        await MapDictionaryAttributes(currentPerson);

        if (withContacts)
        {
            currentPerson.Contacts = (await _context.ContactRepository.GetAllForPersonAsync(currentPerson.Id)).Data.ToList();
        }

        return new CommandResult(result);
    }

    private async Task MapDictionaryAttributes(Domain.Entities.Users.Person person)
    {
        person.MapDictionaryAttributes();

        var dictionaryQuery = new DataQuery();
        dictionaryQuery.AddWith("Values");
        var dictionaryDefinitionsResult = await _context.DictionaryDefinitionRepository.GetAllAsync(dictionaryQuery);
        var dictionaryDefinitions = dictionaryDefinitionsResult.Data;

        // This is the single-value pass. StringValue becomes the text of the value whose Id equals
        // DictionaryValueId, or null when the definition or that value is not among the loaded
        // definitions.
        foreach (var attribute in person.AttributeValues
                     .Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue
                                 && x.DictionaryValueId.HasValue))
        {
            var dictionary = dictionaryDefinitions
                .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId);

            attribute.StringValue = dictionary?
                .Values
                .FirstOrDefault(x => x.Id == attribute.DictionaryValueId)?.Value;
        }

        // This pass also matches DictionaryValue attributes already set by the first pass, such as
        // single selects. Because it runs later, its joined text replaces theirs.
        foreach (var attribute in person.AttributeValues
                     .Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue
                                 && (x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect || x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect ||
                                     x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup)))
        {
            var dictionaryValues = dictionaryDefinitions
                .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)
                ?.Values ?? [];

            // Join keeps the order of DictionaryValueIds and drops ids that have no matching
            // value. For example, ids [7, 3] with values 3 = "Red" and 7 = "Blue" give "Blue,Red".
            // Null ids or a missing definition give an empty string.
            attribute.StringValue = string.Join(",",
                (attribute.DictionaryValueIds ?? [])
                .Join(dictionaryValues,
                    id => id,
                    value => value.Id,
                    (id, value) => value.Value));
        }

        foreach (var attribute in person.AttributeValues
                     .Where(x => x.Attribute.DataType == Shared.AttributeDataType.String
                                 && (x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect || x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect ||
                                     x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup)))
        {
            // Plain string choices are joined with commas, and a null StringValueList gives an
            // empty string.
            attribute.StringValue = string.Join(",", attribute.StringValueList ?? []);
        }
    }


}
