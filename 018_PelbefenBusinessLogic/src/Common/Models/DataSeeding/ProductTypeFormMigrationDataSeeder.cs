/*
 * Replaces the single product form with one form per product type. The first form of the product
 * form type is taken, its attributes are read without the product type attribute, and that form is
 * removed. Then, for each product type, a new form is added with copies of those attributes and a
 * data filter condition that applies it only to that type. All changes are saved by one commit at
 * the end.
 */
using LinqKit;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ProductTypeFormMigrationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            FormAttribute? productTypeAttribute = null;
            // Both texts fall back to English for languages other than English, Polish and German,
            // and {0} in the format takes the product type name.
            var productTypeLabel = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Product type",
                LanguageCode.PL_PL => "Typ produktu",
                LanguageCode.DE_DE => "Produkttyp",
                _ => "Product type",
            };
            var formNameFormat = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Form for {0}",
                LanguageCode.PL_PL => "Formularz dla {0}",
                LanguageCode.DE_DE => "Formular für {0}",
                _ => "Form for {0}",
            };
            // Name.Entries is loaded with each type, since the form and condition names read the
            // type's name in the user's language.
            var productTypes = (await context.ProductTypeRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"))).Data;
            var g = await context.FormDefinitionRepository.GetAllByType((int)Pelbefen.Shared.FormDefinitionType.Product, new());
            var oldform = g.Data.FirstOrDefault();
            // Without a product form, nothing is removed, added or committed.
            if (oldform is null)
                return;

            var attributesOld = (await context.FormAttributeRepository.GetAllAsync(oldform.Id, new DataQuery().AddWith("Attribute"))).Data;
            productTypeAttribute = attributesOld.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.ProductType);
            // The product type attribute is left out of the copies, and every attribute after it
            // moves up one place: with indices 0, 1, 2, 3 and product type at 1, the copies get 0,
            // 1, 2.
            if (productTypeAttribute is not null)
            {
                attributesOld.Remove(productTypeAttribute);
                attributesOld.Where(x => x.LayoutOrderIndex > productTypeAttribute.LayoutOrderIndex).ForEach(x => x.LayoutOrderIndex--);
            }
            // The old attributes are already held in memory, so they can still be copied after the
            // form is removed. With no product types, the old form is removed and nothing replaces
            // it.
            await context.FormDefinitionRepository.RemoveAsync(oldform.Id);
            foreach (var pType in productTypes)
            {
                var form = new FormDefinition()
                {
                    Id = Guid.NewGuid(),
                    Name = string.Format(formNameFormat, pType.Name?.GetText(context.UserLanguage) ?? "unknown")  ,
                    Module = 3,
                    BusinessObject = 54,
                    Default = false,
                    IsWorkflowForm = false,
                    Agent = true,
                    User = true,
                    Type = (int)Pelbefen.Shared.FormDefinitionType.Product,
                };
                await context.FormDefinitionRepository.AddAsync(form);
                foreach (var oldFormAttribute in attributesOld)
                {
                    var newFormAttribute = new FormAttribute()
                    {
                        Id = Guid.NewGuid(),
                        FormId = form.Id,
                        AttributeId = oldFormAttribute.AttributeId,
                        Label = oldFormAttribute.Label,
                        LayoutOrderIndex = oldFormAttribute.LayoutOrderIndex,
                        LayoutSectionNumber = oldFormAttribute.LayoutSectionNumber,
                        AttributeRequired = oldFormAttribute.AttributeRequired,
                        DefaultValue = oldFormAttribute.DefaultValue,
                    };
                    await context.FormAttributeRepository.AddAsync(newFormAttribute);
                }
                // RightOperandValue is the type's id serialized as ArrayData, so ProductType.Id IN
                // that array matches only this type.
                var cond = new FormDefinitionCondition()
                {
                    Id = Guid.NewGuid(),
                    Name = productTypeLabel + $" ({pType.Name?.GetText(context.UserLanguage) ?? "unknown"})",
                    LeftOperandValue = "ProductType.Id",
                    Operator = "IN",
                    RightOperandValue = JsonConvert.SerializeObject(new Pelbefen.Domain.Entities.Forms.ArrayData<Guid>(pType.Id)),
                    ConditionType = (int)Pelbefen.Shared.FormAttributeConditionType.DataFilter,
                    FormDefinitionId = form.Id
                };
                await context.FormDefinitionCondition.AddAsync(cond);
            }
            await context.CommitAsync();
        }
    }
}
