/*
 * Creates a default user registration form and places five person and contact attributes on it.
 * The form title follows the context's user language. Two local functions build every row,
 * stamping each with a new Guid id and the context's DralaDexId. Because the ids are made locally,
 * the attribute rows can point to the form before anything is committed, and a single commit at
 * the end saves the form and its attributes together.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserRegistrationFormDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var lang = context.UserLanguage;

        string title;

        if (lang == LanguageCode.EN_US)
        {
            title = "User registration form";
        }
        else if (lang == LanguageCode.PL_PL)
        {
            title = "Formularz rejestracji użytkownika";
        }
        else if (lang == LanguageCode.DE_DE)
        {
            title = "Benutzerregistrierungsformular";
        }
        else
        {
            // Any language other than the three above gives the form an empty title instead of
            // stopping the seeding.
            title = "";
        }

        var formContact = Create(title, 2, 25, 11);
        await context.FormDefinitionRepository.AddAsync(formContact);

        // Each of these five lookups must find its attribute. CreateFormAttribute reads
        // attribute.Id and attribute.Label.Key, so a missing attribute throws before the commit.
        var personFirstName = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonFirstName);
        var personLastName = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonLastName);
        var contactEmail = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactEmailAddress);
        var contactMobilePhone = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactMobilePhone);
        var contactStationaryPhone = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactStationaryPhone);

        // Layout order runs 0 to 4 in section 1, so the fields are ordered first name, last name,
        // email, mobile phone, stationary phone.
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formContact.Id, personFirstName, 0, 1));
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formContact.Id, personLastName, 1, 1));
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formContact.Id, contactEmail, 2, 1));
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formContact.Id, contactMobilePhone, 3, 1));
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formContact.Id, contactStationaryPhone, 4, 1));


        await context.CommitAsync();

        // A local function, so it can use context for DralaDexId. Each call makes a new Guid
        // id, so the form's id is known at once.
        FormDefinition Create(string name, int module, int businessObject, int type) =>
            new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Default = true,
                Module = module,
                BusinessObject = businessObject,
                Type = type,
                Agent = true,
                User = true
            };

        // The label is stored as a placeholder around the attribute's translation key, e.g. a key
        // K becomes "#{K}". AttributeRequired is 1 unless Required is exactly false. The default
        // value stays null unless one is given, and no call here passes one.
        FormAttribute CreateFormAttribute(Guid formId,
            AttributeDefinition attribute,
            int layoutOrderIndex,
            int layoutSectionNumber,
            string defaultValue = null
        ) =>
            new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = "#{" + attribute.Label.Key + "}",
                AttributeRequired = attribute.Required != false ? 1 : 0,
                DefaultValue = defaultValue
            };
    }
}
