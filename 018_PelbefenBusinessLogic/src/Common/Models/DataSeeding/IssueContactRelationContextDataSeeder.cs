/*
 * Seeds the reporter-organization contact relation for issues and a matching HelpDesk attribute
 * definition. A relation context and an attribute definition are built by local helpers that stamp
 * the context's DralaDexId and mark both as system entries, not user-defined. Both are added and
 * then saved in one commit.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueContactRelationContextDataSeeder : IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
			// The relation context's name is picked from the session's UserLanguage, so it is
			// stored in a single language. Any language other than the three listed gets an empty
			// name.
			string name = context.UserLanguage switch
			{
				LanguageCode.EN_US => "Contact to the reporting organization",
				LanguageCode.PL_PL => "Kontakt do organizacji zgłaszajcego",
				LanguageCode.DE_DE => "Kontakt zur meldenden Organisation",
				_ => ""
			};
			// The context carries the ReporterOrganizationContact system code and is typed as a
			// contact-to-issue relation.
			var issueror_relation_context = CreateIssueRelationContext(name, IssueContactRelationContextCode.ReporterOrganizationContact, IssueRelationType.ContactToIssueRelation);
			await context.IssueRelationContextRepository.AddAsync(issueror_relation_context);
			// The matching attribute is a multi-select reference, labelled in Polish, English,
			// German and Spanish, and tied to
			// SystemAttributeCode.IssueReporterOrganizationContact.
			var issueror_attribute_prototype = CreateAttributeDefinition(
				"IssueReporterOrganizationContact",
				"Kontakty do organizacji zgłaszającego",
				"Contacts to the reporting organization",
				"Kontakte zur berichtenden Organisation",
				"Contactos de la organización denunciante",
				AttributeDataType.Reference,
				SystemAttributeCode.IssueReporterOrganizationContact,
				AttributeControlType.MultiSelect);

			await context.AttributeDefinitionDAORepository.AddAsync(issueror_attribute_prototype);			
			// The helpers below are local functions, so they can be called above their
			// declarations and can read the enclosing context.
			await context.CommitAsync();

			// Local helper that builds a non-user-defined context in the current DralaDexId,
			// storing the relation type as a byte.
			IssueRelationContext CreateIssueRelationContext(string name, Guid systemCode, IssueRelationType type)
				=> new IssueRelationContext()
				{
					Id = Guid.NewGuid(),
					DralaDexId = context.DralaDexId,
					Name = name,
					UserDefined = false,
					SystemCode = systemCode,
					RelationType = (byte)type
				};
			// Every definition from this helper is optional, not user-defined, and in the HelpDesk
			// module with the default business object. availableForForm is true unless the caller
			// passes false. The translation key comes from the name, e.g.
			// "AttributeDefinition_Issue_IssueReporterOrganizationContact_Label". The labels go to
			// Translation.CreateSystem in English, Polish, German, Spanish order, not the helper's
			// Polish-first order.
			AttributeDefinition CreateAttributeDefinition(string name,
				string labelPl,
				string labelEn,
				string labelDe,
				string labelEs,
				AttributeDataType dataType,
				Guid code,
				AttributeControlType controlType,
				bool availableForForm = true)
				=> new AttributeDefinition()
				{
					Id = Guid.NewGuid(),
					DralaDexId = context.DralaDexId,
					DataType = dataType,
					Name = name,
					Label = Translation.CreateSystem($"AttributeDefinition_Issue_{name}_Label", labelEn, labelPl, labelDe, labelEs),
					Required = false,
					UserDefined = false,
					Module = (int)MHModule.HelpDesk,
					BusinessObject = (int)BusinessObjectType.Default,
					SystemAttributeCode = code,
					ControlType = controlType,
					AvailableForForm = availableForForm
				};
		}

	}
}
