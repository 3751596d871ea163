/*
 * Row model for the location structure tree grid, filled field by field from a
 * LocationStructureGridInlineDto. Id and ParentId hold each row's own id and its parent's id.
 * Values holds the dynamic attribute values keyed by attribute name, which
 * LocationStructureGridVM's attribute columns read with GetValueOrDefault.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.LocationStructure;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.Console.Models.Core.LocationStructure
{
	public class LocationStructureGridInlineVM : ModalContentVM, ITreeNode

	{

		/// <summary>
		/// Leaves every property at its default, so the non-nullable strings stay null until they
		/// are set.
		/// </summary>
		public LocationStructureGridInlineVM()
		{

		}

		public LocationStructureGridInlineVM(LocationStructureGridInlineDto dto)
		{
			Id = dto.Id;
			ParentId = dto.ParentId;
			Name = dto.Name;
			FullPathName = dto.FullPathName;
			Description = dto.Description;
			AddressCity = dto.AddressCity;
			AddressStreet = dto.AddressStreet;
			AddressZipCode = dto.AddressZipCode;
			PhoneNumbers = dto.PhoneNumbers;
			TerritorialCode = dto.TerritorialCode;
			LocationStructureTypeName = dto.LocationStructureTypeName;
			// A person model is built only when the DTO has a manager, copying its Id, FullName
			// and PhotoId; otherwise ManagedBy stays null.
			ManagedBy = dto.ManagedBy != null ? new PersonInlineGridVM()
			{
				Id = dto.ManagedBy.Id,
				FullName = dto.ManagedBy.FullName,
				PhotoId = dto.ManagedBy.PhotoId
			}
			: null;

			ManagedByUserGroupName = dto.ManagedByUserGroupName;
			IdentificationNumber = dto.IdentificationNumber;
			// The same dictionary instance as the DTO's is assigned, so changes through either
			// object show in both.
			Values = dto.Values;
		}

		public Guid? Id { get; set; }
		public Guid? ParentId { get; set; }

		[Display(Name = "Name")]
		public string Name { get; set; }

		[Display(Name = "Full path")]
		public string FullPathName { get; set; }

		[Display(Name = "Description")]
		public string? Description { get; set; }

		[Display(Name = "City")]
		public string? AddressCity { get; set; }

		[Display(Name = "Street")]
		public string? AddressStreet { get; set; }

		[Display(Name = "Zip Code")]
		public string? AddressZipCode { get; set; }

		[Display(Name = "Phone numbers")]
		public string? PhoneNumbers { get; set; }

		[Display(Name = "Territorial code")]
		public string? TerritorialCode { get; set; }

		[Display(Name = "Type")]
		public string LocationStructureTypeName { get; set; }

		[Display(Name = "Managed by")]
		public PersonInlineGridVM? ManagedBy { get; set; }

		[Display(Name = "Managed by user group")]
		public string? ManagedByUserGroupName { get; set; }

		[Display(Name = "Identification number")]
		public string? IdentificationNumber { get; set; }

		/// <summary>
		/// A name missing from the dictionary makes the grid's attribute column show null rather
		/// than throw.
		/// </summary>
		public Dictionary<string, string>? Values { get; set; }
	}
}
