/*
 * Finds the form attributes that can be edited at once across several assets. The asset ids are
 * reduced to their asset type ids, and each type's first asset/CI form definition supplies a list
 * of form attributes. Only attributes present in every list and not marked Unique are kept. The
 * kept entries come from the first list and are mapped to FormAttributeDto with translated labels.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using AutoMapper;
using MediatR;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

public class GetFormAttributesForAssetBulkEditQueryHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper)
    : GetListQueryHandler<GetFormAttributesForAssetBulkEditQuery, Domain.Entities.Forms.FormAttribute>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Forms.FormAttribute>
        GetReadDAORepository()
    {
        return context.FormAttributeRepository;
    }

    public override async Task<ICommandResult> Handle(GetFormAttributesForAssetBulkEditQuery request,
        CancellationToken cancellationToken)
    {
        request.AddWith("Attribute.Label.Entries");

        if (request.With.Contains("Children.Attribute"))
        {
            request.AddWith("Children.Attribute.Label.Entries");
        }

        var assetTypeIds = await context.AssetRepository.GetAllAssetsTypeIds(request.AssetIds);

        var formAttributes = new List<List<Domain.Entities.Forms.FormAttribute>>();
        // Builds one list per returned asset type id, in the order the ids come back; that order
        // decides which list counts as the first one below.
        foreach (var assetTypeId in assetTypeIds)
        {
            var formDefinition = await context.FormDefinitionRepository.GetFirstAssetCIFormDefinition(assetTypeId);
            var result = await context.FormAttributeRepository.GetAllAsync(formDefinition.Id, request);
            formAttributes.Add(result.Data);
        }

        // Intersects the distinct AttributeIds of all lists: types with attribute ids {1,2,3} and
        // {2,3,4} leave {2,3}. With no asset type ids, Aggregate has no seed and throws
        // InvalidOperationException.
        var commonIds = formAttributes
            .Select(l => l.Select(x => x.AttributeId).Distinct())
            .Aggregate((a, b) => a.Intersect(b))
            .ToHashSet();

        // for bulk edit, only those common attribute that is editable
        var editableAttributes = formAttributes.First().Where(x => commonIds.Contains(x.AttributeId)&& x.Attribute.Unique == false).ToList();

        // Wraps the filtered list in a new DataAccessResult so the same Convert mapping as in the
        // other list handlers applies.
        return new CommandResult(
            (new DataAccessResult<Domain.Entities.Forms.FormAttribute>(editableAttributes)).Convert(x =>
            {
                var attributeDto = mapper.Map<FormAttributeDto>(x);
                attributeDto.Attribute.LabelTranslated = x.Attribute.Label?.GetText(context.UserLanguage);
                return attributeDto;
            }));
    }
}
