using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using System.Linq.Expressions;
using static Pelbefen.Domain.Entities.Core.Documents.Document;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
	{

		/// <summary>
		/// Maps a grid sort column to the key expression the base repository orders by; a null
		/// result means the column has no special rule here.
		/// </summary>
		protected override Expression<Func<DocumentEF, object>> MapToOrderExpresion(Kendo.Mvc.SortDescriptor x)
		{
			if (x.Member == SENDER_NAME_ATTRIBUTE_NAME)
			{
				return y => y.Sender.LastName + " " + y.Sender.FirstName;
			}
			if (x.Member == RECIPIENT_NAME_ATTRIBUTE_NAME)
			{
				return y => y.Recipient.LastName + " " + y.Recipient.FirstName;
			}
			if (x.Member == SENDER_ORGANIZATIOON_NAME_ATTRIBUTE_NAME)
			{
				return y => y.SenderOrganization.Name;
			}
			if (x.Member == RECIPIENT_ORGANIZATIOON_NAME_ATTRIBUTE_NAME)
			{
				return y => y.RecipientOrganization.Name;
			}
			if (x.Member == "CreatedByUser.PersonFullName")
			{
				return y => y.CreatedByUser.Person.FirstName + " " + y.CreatedByUser.Person.LastName;
			}
			if (x.Member == "Documents")
			{
				return y => y.DocumentRelationParentDocument.Count(x => x.Document != null);
			}
			if (x.Member == "IsValid")
			{
				// Negating InValid lets an ascending sort place invalid documents first.
				return y => !y.InValid;
			}
			if (x.Member == "PersonsFormatted")
			{
				// The key is the linked-person count followed by the first linked person's first
				// and last names, so documents group by count before name.
				return y => y.DocumentRelationDocument.Count(x => x.PersonId.HasValue) + y.DocumentRelationDocument.Where(x => x.PersonId.HasValue).Select(x => x.PersonFirstName + x.PersonLastName).FirstOrDefault();
			}
			if (x.Member == "ContractorOrganization")
			{
				// Count is turned into text before the first contractor's name is appended, so the
				// ordering compares strings, for example "2Acme" before "3Beta".
				return y => y.DocumentRelationDocument.Count(x => x.OrganizationId != null && x.DocumentRelationContext.SystemCode == DocumentOrganizationRelationContextCode.ContractorOrganization).ToString() + y.DocumentRelationDocument.FirstOrDefault(x => x.OrganizationId != null && x.DocumentRelationContext.SystemCode == DocumentOrganizationRelationContextCode.ContractorOrganization).Organization.Name;
			}
			if (x.Member == "AssetsFormatted")
			{
				// Ascending takes each document's alphabetically first asset and descending its
				// last, so each direction sorts on the asset that decides it.
				if (x.SortDirection == Kendo.Mvc.ListSortDirection.Ascending)
				{
					return y => y.AssetRelation.OrderBy(a => a.Asset.DisplayValue).Select(a => a.Asset.DisplayValue).FirstOrDefault();
				}
				return y => y.AssetRelation.OrderBy(a => a.Asset.DisplayValue).Select(a => a.Asset.DisplayValue).LastOrDefault();
			}
			if (x.Member == "OrganizationalStructureName")
			{
				return y => y.OrganizationalStructure.FullPathName;
			}
			if (x.Member == "LocationStructure.Name")
			{
				return y => y.LocationStructure.FullPathName;
			}

			// Null means the column has no special rule.
			return null;
		}
    }
}
