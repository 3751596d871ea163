/*
 * Works out which form attributes stay visible for a document of the requested type, using the
 * attribute values sent in the request, where one attribute's conditions can depend on others'
 * values. Each pass of Handle maps the current values onto a new in-memory document through
 * MapAttributes and loads the form attributes with their conditions, by form id when one is given
 * and otherwise through GetAllForType. It keeps attributes whose conditions all pass, drops values
 * of hidden attributes from the request and repeats until two passes in a row yield the same
 * sorted attribute ids, giving up after ten passes.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using MediatR;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers
{
    using Pelbefen.Domain.Entities.Core.Documents;
    public class GetFormVisibleAttributeForDocumentListQueryHandler : GetListQueryHandler<GetFormVisibleAttributeForDocumentListQuery, Domain.Entities.Forms.FormAttribute>, IRequestHandler<GetFormVisibleAttributeForDocumentListQuery, ICommandResult>
    {
        /// <summary>
        /// Passed to each condition built by the factory in EvaluateVisibility.
        /// </summary>
        private readonly ICallingUserService userService;

        public GetFormVisibleAttributeForDocumentListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper) : base(context, mapper)
        {
            this.userService = userService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Forms.FormAttribute> GetReadDAORepository()
        {
            return this._context.FormAttributeRepository;
        }

        public override async Task<ICommandResult> Handle(GetFormVisibleAttributeForDocumentListQuery request, CancellationToken cancellationToken)
        {
            // Added before the loop so each load inside it uses the same request;
            // EvaluateVisibility reads FormAttributeCondition from every loaded attribute.
            request.AddWith("FormAttributeCondition");
            request.AddWith("Attribute");

            var conditionFactory = new SubjectConditionFactory();

            // Handle the situation if two subjects with conditions are depending on each other.
            int checks = 10;
            // Starts empty, so a first pass with no visible attributes compares equal at once and
            // returns an empty list.
            List<Guid> previouslyVisibleFormAttributes = [];
            // The pre-decrement allows exactly ten passes, with checks going from 9 down to 0.
            while (--checks >= 0)
            {
                // A fresh document each pass means values removed in the previous pass are not
                // carried over.
                var subject = new Document
                {
                    DocumentTypeId = request.DocumentTypeId ?? Guid.Empty,
                };

                await MapAttributes(subject, request.AttributeValueList);

                IEnumerable<Domain.Entities.Forms.FormAttribute> formAttributes = null;
                if (request.FormId != null)
                {
                    formAttributes = (await this._context.FormAttributeRepository.GetAllAsync(request.FormId!.Value, null, request)).Data;
                }
                else
                {
                    // Used when no form id is given, loading the form attributes by type rather
                    // than by form.
                    formAttributes = (await this._context.FormAttributeRepository.GetAllForType(3, request)).Data;
                }

                // Deferred query: conditions run again on each enumeration below, and attributes
                // without conditions are always kept.
                var visibleFormAttributes = formAttributes.Where(attribute => !EvaluateVisibility(attribute));

                // Example: pass 1 keeps {A,B} against the empty start list, so C's value is
                // dropped; pass 2 then hides B, which depended on C, giving {A}; pass 3 repeats
                // {A} and returns it.
                var visibleAttributesFullyTheSame = previouslyVisibleFormAttributes.SequenceEqual(visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x));
                previouslyVisibleFormAttributes = visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x).ToList();
                if (!visibleAttributesFullyTheSame)
                {
                    // Changes the caller's list in place, leaving only values of attributes still
                    // visible.
                    request.AttributeValueList.RemoveAll(x => !visibleFormAttributes.Any(va => va.AttributeId == x.AttributeId));
                }
                else
                {
                    return new CommandResult(new DataAccessResult<Domain.Entities.Forms.FormAttribute>(visibleFormAttributes.ToList()));
                }
                // Already know which form attributes to make visible but must correct the attributeValueList to ensure that the validation does not fail on no longer visible fields.

                //If Mapping each attribute to a subject yields the same visible attributes twice in a row we can return.

                bool EvaluateVisibility(Domain.Entities.Forms.FormAttribute attribute)
                {
                    // True, meaning hidden, as soon as one condition fails; the filter negates
                    // this.
                    return attribute.FormAttributeCondition.Any(condition =>
                    {
                        var cField = conditionFactory.Create(new List<BaseModel> { subject }, condition, this._context, this.userService);
                        if (!cField.CheckCondition())
                        {
                            return true;
                        }
                        return false;
                    });
                }
            }

            // Reached only when no two consecutive passes produced the same set within ten passes.
            return new CommandResult(ResultStatus.UnprocessableEntity, "Too many dependend attributes, validation takes to long.");
        }

        private async Task MapAttributes(Document document, List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues)
        {
            // Fetched on every call, that is, once per pass.
            var attributeDefinitionsForAssets = (await this._context.AttributeDefinitionDAORepository.GetAllAsync(5, 2, new DataQuery())).Data;
            foreach (var value in attributeValues)
            {
                // Values whose attribute id has no definition are skipped; the first definition
                // with a matching id is used.
                var attributeDefinition = attributeDefinitionsForAssets.Where(x => x.Id == value.AttributeId).FirstOrDefault();
                if (attributeDefinition != null)
                {
                    document.UpdateAttributeValue(attributeDefinition, value);
                }
            }
        }
    }
}
