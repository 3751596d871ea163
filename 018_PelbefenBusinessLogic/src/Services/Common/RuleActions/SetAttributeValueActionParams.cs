/*
 * Sets a dictionary-backed attribute on one entity of type TEntity from a rule action.
 * ExecuteAsync checks in a fixed order: the parent entity through the caller's callback, then the
 * attribute definition, its dictionary link and finally the chosen dictionary value. It throws a
 * plain Exception at the first failed check. It then writes the value in a form chosen by the
 * attribute's data type.
 */
namespace Pelbefen.BusinessLogic.Services.Common.RuleActions
{
    using System;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Shared;

    public class SetAttributeValueActionParams
    {
        public Guid AttributeId { get; set; }
        /// <summary>
        /// Expected to hold a dictionary value id as Guid text; any other text makes ExecuteAsync
        /// throw.
        /// </summary>
        public string DictionaryValue { get; set; }
    }

    public static class DictionaryAttributeActionRunner
    {
        public static async Task ExecuteAsync<TEntity>(
            DAOContext context,
            Guid parentId,
            SetAttributeValueActionParams paramsDto,
            Func<Guid, Task<bool>> parentExistsCheck)
            where TEntity : class
        {
            if (!await parentExistsCheck(parentId))
            {
                throw new Exception($"Entity of type {typeof(TEntity).Name} with Id {parentId} does not exist!");
            }

            if (!await context.AttributeDefinitionDAORepository.Exists(paramsDto.AttributeId))
            {
                throw new Exception($"Attribute with Id {paramsDto.AttributeId} does not exist!");
            }

            Guid? dictionaryId = await context.AttributeDefinitionDAORepository.GetAttributeDictionaryId(paramsDto.AttributeId);

            if (dictionaryId == null)
            {
                throw new Exception("Attribute dictionaryId IS NULL!");
            }

            string dictionaryValue = string.Empty;
            // A non-Guid string leaves dictionaryValue empty, so the check below throws;
            // dictionaryValueId is therefore only used after a successful parse.
            if (Guid.TryParse(paramsDto.DictionaryValue, out Guid dictionaryValueId))
            {
                dictionaryValue = await context.DictionaryValueRepository.GetFullPathValue(dictionaryValueId);
            }

            if (string.IsNullOrEmpty(dictionaryValue))
            {
                throw new Exception("Dictionary value IS EMPTY!");
            }

            var attributeDataType = await context.AttributeDefinitionDAORepository.GetAttributeDataType(paramsDto.AttributeId);
            if (attributeDataType == AttributeDataType.Numeric)
            {
                // The text is stored as a number only when both the dictionary and the resolved
                // text are numeric. For example, path text "12.5" stores the double 12.5;
                // otherwise the full path text is stored. double.TryParse uses the current
                // culture.
                if (await context.DictionaryDefinitionRepository.GetDictionaryValueType(dictionaryId.Value) == (int)DictionaryValueType.Numeric && double.TryParse(dictionaryValue, out double numberResult))
                {
                    await context.AttributeValueRepository.EditDictionaryAttributeValueAsync<TEntity>(parentId, paramsDto.AttributeId, numberResult);
                }
                else
                {
                    await context.AttributeValueRepository.EditDictionaryAttributeValueAsync<TEntity>(parentId, paramsDto.AttributeId, dictionaryValue);
                }
            }
            else if (attributeDataType == AttributeDataType.DictionaryValue)
            {
                // Dictionary attributes store the value id itself; any other data type falls
                // through and nothing is written.
                await context.AttributeValueRepository.EditDictionaryAttributeValueAsync<TEntity>(parentId, paramsDto.AttributeId, dictionaryValueId);
            }
        }
    }
}
