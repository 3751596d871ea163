/*
 * Protocol view of a whole warehouse document. It nests the warehouse, the supplier organisation,
 * the deliverer and recipient people, the item lines and the assets as protocol DTOs. NetValue and
 * GrossValue are stored as given and are not summed from WarehouseDocumentItems, so whoever fills
 * the object has to keep them in step; VatValue is the only value derived here. GetExample builds
 * a fully populated sample instance for callers that need filled data.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Warehouse.Protocol
{
    /// <summary>
    /// Inherits BaseProtocolObjectDto, while the other protocol DTOs here inherit BaseDto.
    /// </summary>
    public class WarehouseDocumentProtocolDto : BaseProtocolObjectDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// WarehouseProtocolDto carries only a Name on top of BaseDto, so the protocol shows the
        /// warehouse by name.
        /// </summary>
        public WarehouseProtocolDto Warehouse { get; set; }
        public WarehouseDocumentType Type { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public WarehouseDocumentStatus Status { get; set; }
        /// <summary>
        /// The supplier is an organisation, while the deliverer and recipient are people; each is a
        /// protocol DTO with its own contact fields.
        /// </summary>
        public OrganizationProtocolDto Supplier { get; set; }
        public PersonProtocolDto Deliverer { get; set; }
        public PersonProtocolDto Recipient { get; set; }
        public string CreatedBy { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
        /// <summary>
        /// Item lines use WarehouseDocumentItemProtocolDto, which derives its VatPrice and VatValue
        /// by the same kind of subtraction as VatValue here.
        /// </summary>
        public List<WarehouseDocumentItemProtocolDto> WarehouseDocumentItems { get; set; }
        /// <summary>
        /// This is a stored count and is not computed from WarehouseDocumentItems.
        /// </summary>
        public int ItemCount { get; set; }
        /// <summary>
        /// GetExample leaves this null.
        /// </summary>
        public List<AssetProtocolDto> Assets { get; set; }
        public WarehouseProtocolDto TargetWarehouse { get; set; }
        public decimal NetValue { get; set; }
        public decimal GrossValue { get; set; }
        /// <summary>
        /// Document-level tax is GrossValue minus NetValue; with the example's 22140.00 and
        /// 18000.00 it gives 4140.00.
        /// </summary>
        public decimal VatValue { get {
                return GrossValue - NetValue;
            } }


        /// <summary>
        /// Returns a new sample on each call, and each id comes from Guid.NewGuid(), so two calls
        /// never share identifiers.
        /// </summary>
        public static WarehouseDocumentProtocolDto GetExample()
        {
            // Builds everything in one object initializer. The supplier and both people get fresh
            // Guid ids, while Warehouse and TargetWarehouse carry only a name.
            return new WarehouseDocumentProtocolDto()
            {
                Id = Guid.NewGuid(),
                Number = "PZ/2025/0112",
                Description = "Przyjęcie sprzętu komputerowego – laptopy Dell Latitude 5540",
                Type = WarehouseDocumentType.Delivery,
                Status = WarehouseDocumentStatus.Draft,
                CreatedBy = "Maria Wójcik",
                DocumentDate = new DateTime(2025, 11, 06),
                InvoiceDate = new DateTime(2025, 11, 05),
                InvoiceNo = "FV/11/2025/341",
                NetValue = 18000.00m,
                GrossValue = 22140.00m,
                ItemCount = 3,
                Warehouse = new WarehouseProtocolDto
                {
                    Name = "Magazyn Centralny IT"
                },
                TargetWarehouse = new WarehouseProtocolDto
                {
                    Name = "Magazyn Warszawa – 2 piętro"
                },
                Supplier = new OrganizationProtocolDto
                {
                    Id = Guid.NewGuid(),
                    Name = "Nordal Hurt Sp. z o.o.",
                    Description = "Dystrybutor sprzętu komputerowego Dell",
                    Code = "NH-PL",
                    NIP = "123-456-32-18",
                    AddressCity = "Warszawa",
                    AddressStreet = "ul. Przykładowa 1",
                    AddressZipCode = "02-512",
                    AttributeValues = new List<AttributeProtocolDto>
                    {
                        new AttributeProtocolDto { Name = "OrganizationContactPhone", Label = "Telefon", Value = "+48 22 000 00 00" },
                        new AttributeProtocolDto { Name = "OrganizationEmail", Label = "E-mail", Value = "kontakt@dostawca.example" }
                    }
                },
                Deliverer = new PersonProtocolDto
                {
                    Id = Guid.NewGuid(),
                    FirstName = "Jan",
                    LastName = "Nowak",
                    FullName = "Jan Nowak",
                    EmailAddress = "jan.nowak@dostawca.example",
                    JobTitle = "Kierowca / Dostawca",
                },
                Recipient = new PersonProtocolDto
                {
                    Id = Guid.NewGuid(),
                    FirstName = "Adam",
                    LastName = "Zieliński",
                    FullName = "Adam Zieliński",
                    EmailAddress = "adam.zielinski@odbiorca.example",
                    JobTitle = "Specjalista ds. Bezpieczeństwa IT",
                },
                WarehouseDocumentItems = new List<WarehouseDocumentItemProtocolDto>
                {
                    new WarehouseDocumentItemProtocolDto
                    {
                        // The single line holds 3 units at 6000.00 net and 7380.00 gross, giving
                        // line values of 18000.00 and 22140.00, which equal the document totals
                        // above. The ratio 7380.00 / 6000.00 = 1.23 agrees with VATPL23.
                        Id = Guid.NewGuid(),
                        WarehouseDocumentId = Guid.NewGuid(),
                        Product = new ProductProtocolDto { Id = Guid.NewGuid(), Name = "Dell Latitude 5540" },
                        Quantity = 3,
                        Unit = WarehouseProductUnit.A,
                        NetPrice = 6000.00m,
                        GrossPrice = 7380.00m,
                        NetValue = 18000.00m,
                        GrossValue = 22140.00m,
                        VATRate = VATRate.VATPL23,
                        SerialNumbers = "DLT5540-001; DLT5540-002; DLT5540-003",
                        WarehouseInventoryLocation = new WarehouseInventoryLocationDto
                        {
                            Id = Guid.NewGuid(),
                            Name = "Regał A3 / Półka 2",
                            Code = "A3-2"
                        }
                    }
                }
            };
        }
    }
}
