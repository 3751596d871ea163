/*
 * Fetches a person by id, limited by the current user's data access levels, fills display text for
 * dictionary-backed and list-valued attributes, and can load contacts. The result's Data is
 * enumerated as a sequence, so every step runs for each person in it. Dictionary definitions and
 * their values are read once before the loop and shared by all persons. Three attribute passes
 * then run in order, and a later pass overwrites StringValue wherever its filter overlaps an
 * earlier one.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Person.QueryHandlers;

public class GetPersonQueryHandler : GetQueryHandler<GetPersonQuery, Domain.Entities.Users.Person>
{
    private readonly UserConditionalGroupService conditionalService;

    public GetPersonQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService)
        : base(context, mapper)
    {
        this.conditionalService = conditionalService;
    }

    protected override IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
    {
        return _context.PersonDAORepository;
    }

    public override async Task<ICommandResult> Handle(GetPersonQuery request, CancellationToken cancellationToken)
    {
        // This is true only when "Contacts" was present. The entry is also removed, so the request
        // passed to GetAsync no longer carries it, and contacts are loaded per person in the last
        // step instead. A null With counts as false.
        var withContacts = request.With?.Remove("Contacts") ?? false;

        // First: get the data access levels for the current user.
        var dataAccessLevels = await conditionalService.GetPersonDataAccessLevel(false);

        // Second: get the requested Person respecting those access levels.
        var result = await _context.PersonDAORepository.GetAsync(request.Id, request, dataAccessLevels);

        var persons = result.Data;

        // Third: preload dictionary definitions so we can resolve both single dictionary
        // values and multi-value dictionary lists without additional queries per row.
        var dictionaryQuery = new DataQuery();
        // Values must be included because every pass below searches a definition's Values. This
        // read runs even when no persons came back.
        dictionaryQuery.AddWith("Values");
        var dictionaryDefinitionsResult = await _context.DictionaryDefinitionRepository.GetAllAsync(dictionaryQuery);
        var dictionaryDefinitions = dictionaryDefinitionsResult.Data;

        foreach (var person in persons)
        {
            person.MapDictionaryAttributes();

            // Fourth: resolve single-value dictionary attribute values to their human-readable strings.
            foreach (var attribute in person.AttributeValues
                         .Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue
                                     && x.DictionaryValueId.HasValue))
            {
                // StringValue is null when the definition or the value id is not among the loaded
                // definitions.
                attribute.StringValue = dictionaryDefinitions
                    .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values
                    .FirstOrDefault(x => x.Id == attribute.DictionaryValueId)?.Value;
            }

            // Fifth: resolve multi-value dictionary attribute values to a comma-separated list of strings.
            foreach (var attribute in person.AttributeValues
                         .Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue
                                     && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                         x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
            {
                // This pass also covers SingleSelect, so a single-select DictionaryValue attribute
                // filled by the previous pass ends up with the joined DictionaryValueIds text
                // instead.
                var dictionary = dictionaryDefinitions
                    .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId);

                // A missing definition gives no values, so every id is dropped and StringValue
                // becomes "". Otherwise ids [2, 5] with values 2 = "Low" and 5 = "High" give
                // "Low,High", in id order, with unmatched ids skipped.
                var dictionaryValues = dictionary?.Values ?? [];
                attribute.StringValue = string.Join(",",
                    (attribute.DictionaryValueIds ?? [])
                    .Join(dictionaryValues,
                        id => id,
                        value => value.Id,
                        (id, value) => value.Value));
            }

            // String attributes shown as select or checkbox controls get their StringValueList
            // joined with commas. A null list gives an empty string.
            foreach (var attribute in person.AttributeValues
                         .Where(x => x.Attribute.DataType == AttributeDataType.String
                                     && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                         x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
            {
                attribute.StringValue = string.Join(",", attribute.StringValueList ?? []);
            }
        }

        // Sixth: only load contacts for the Person when requested.
        if (withContacts)
        {
            foreach (var item in persons)
            {
                var currentPerson = item;
                // Contacts are read with one query per person, and each query is awaited before
                // the next one starts.
                var contactsResult = await _context.ContactRepository.GetAllForPersonAsync(item.Id);
                currentPerson.Contacts = contactsResult.Data.ToList();
            }
        }

        return new CommandResult(result);
    }
}
