/*
 * Loads contacts by id and replaces their dictionary and multi-value attribute data with display
 * text before returning the repository result. Unlike the list handler, it passes no access levels
 * to the repository and does no DTO conversion. The contacts are edited in place, so the returned
 * result carries the new StringValues.
 */
using Pelbefen.Shared;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact.Queries;

namespace Pelbefen.BusinessLogic.Core.Contact.QueryHandlers
{
    public class GetContactQueryHandler : GetQueryHandler<GetContactQuery, Domain.Entities.Core.Contact>
    {
        public GetContactQueryHandler (DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Core.Contact> GetReadDAORepository()
        {
            return _context.ContactRepository;
        }

        public override async Task<ICommandResult> Handle(GetContactQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.ContactRepository.GetAsync(request.Id, request);
            // Data is a list even for a single id, and each entry goes through the same
            // resolution.
            List<Domain.Entities.Core.Contact> contacts = result.Data;

            // Attribute handling
            DataQuery query = new DataQuery();
            query.AddWith("Values");
            // Loads every dictionary definition with its Values, which gives the lookup table for
            // all three loops.
            List<DictionaryDefinition> definitions = (await _context.DictionaryDefinitionRepository.GetAllAsync(query)).Data;

            // Mapping for output
            foreach (var contact in contacts)
            {
                contact.MapDictionaryAttributes();

                // A single dictionary value becomes its text, or null when the definition or the
                // value id cannot be found.
                foreach (var attribute in contact.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    attribute.StringValue = definitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }
                // - handle dictionary multiple
                foreach (var attribute in contact.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup)))
                {
                    // For list-style controls this overwrites the previous loop's result. Value
                    // ids [A, B] that map to "Red" and "Blue" give "Red,Blue", unknown ids are
                    // dropped, and a missing definition yields an empty string.
                    var values = definitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;
                    attribute.StringValue = values == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>())
                        .Join(values, id => id, val => val.Id, (id, val) => val.Value));
                }
                // - handle string multiple
                foreach (var attribute in contact.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup)))
                {
                    // A null StringValueList yields an empty string rather than null.
                    attribute.StringValue = string.Join(",", (attribute.StringValueList ?? new List<string>()));
                }
            }

            // Returns the repository result itself, whose contacts now hold the resolved values.
            return new CommandResult(result);
        }
    }
}
