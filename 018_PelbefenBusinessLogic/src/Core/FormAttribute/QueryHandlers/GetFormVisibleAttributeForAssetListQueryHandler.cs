/*
 * Works out which attributes of a form stay visible for an asset whose attribute values come from
 * the request, where a condition on one attribute can depend on the values of others. Handle
 * repeats a pass: it builds an in-memory asset of the requested type, copies the current values
 * onto it through MapAttributes, loads the form's attributes with their conditions and keeps those
 * whose conditions all pass. Values of attributes that became hidden are removed from the request,
 * and the pass runs again until two passes in a row give the same set of attribute ids or the pass
 * limit is reached.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using MediatR;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers
{
    public class GetFormVisibleAttributeForAssetListQueryHandler : GetListQueryHandler<GetFormVisibleAttributeForAssetListQuery, Domain.Entities.Forms.FormAttribute>, IRequestHandler<GetFormVisibleAttributeForAssetListQuery, ICommandResult>
    {
        /// <summary>
        /// Handed to every condition the factory creates in EvaluateVisibility.
        /// </summary>
        private readonly ICallingUserService userService;

        public GetFormVisibleAttributeForAssetListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper) : base(context, mapper)
        {
            this.userService = userService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Forms.FormAttribute> GetReadDAORepository()
        {
            return this._context.FormAttributeRepository;
        }

        public override async Task<ICommandResult> Handle(GetFormVisibleAttributeForAssetListQuery request, CancellationToken cancellationToken)
        {
            // Added once before the loop, so every load inside the loop uses the same request;
            // EvaluateVisibility reads FormAttributeCondition from each loaded attribute.
            request.AddWith("FormAttributeCondition");
            request.AddWith("Attribute");

            var conditionFactory = new SubjectConditionFactory();

            // Handle the situation if two subjects with conditions are depending on each other.
            int checks = 10;
            // Starts empty, so a first pass with no visible attributes already compares equal and
            // returns an empty list.
            List<Guid> previouslyVisibleFormAttributes = [];
            // The pre-decrement gives exactly ten passes, with checks going from 9 down to 0.
            while (--checks >= 0)
            {
                // Rebuilt on every pass so values removed in the previous pass are no longer on
                // the subject.
                var subject = new Domain.Entities.AssetManagement.Assets.Asset
                {
                    Id = Guid.Empty,
                    AssetTypeId = request.AssetTypeId ?? Guid.Empty,
                };

                await MapAttributes(subject, request.AttributeValueList);

                // FormId is required here; reading Value on a null nullable throws.
                var formAttributes = (await this._context.FormAttributeRepository.GetAllAsync(request.FormId!.Value, null, request)).Data;

                // Deferred, so conditions are checked again each time this is enumerated below; an
                // attribute with no conditions is always kept.
                var visibleFormAttributes = formAttributes.Where(attribute => !EvaluateVisibility(attribute));

                // Example: pass 1 keeps {A,B} against an empty list, so C's value is dropped; pass
                // 2 hides B, whose condition needed C, giving {A}; pass 3 gives {A} again and
                // returns.
                var visibleAttributesFullyTheSame = previouslyVisibleFormAttributes.SequenceEqual(visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x));
                previouslyVisibleFormAttributes = visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x).ToList();
                if (!visibleAttributesFullyTheSame)
                {
                    // Mutates the caller's list, so it leaves holding only values of the
                    // attributes that are still visible.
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
                    // Returns true, meaning hidden, as soon as any condition fails; hence the
                    // negation in the filter.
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

            // Reached only when ten passes never give the same set twice in a row.
            return new CommandResult(ResultStatus.UnprocessableEntity, "Too many dependend attributes, validation takes to long.");
        }

        private async Task MapAttributes(Asset asset, List<AttributeValueForManipulationDto> attributeValues)
        {
            // Loaded on every call, so once per pass.
            var attributeDefinitionsForAssets = (await this._context.AttributeDefinitionDAORepository.GetAllAsync(1, 1, new DataQuery())).Data;
            foreach (var value in attributeValues)
            {
                // Values with no matching definition are skipped; the first definition with the
                // same id is used.
                var attributeDefinition = attributeDefinitionsForAssets.Where(x => x.Id == value.AttributeId).FirstOrDefault();
                if (attributeDefinition != null)
                {
                    asset.UpdateAttributeValue(attributeDefinition, value);
                }
            }
        }
    }
}
