/*
 * A MediatR request naming a domain controller and a schema class. Its handler answers with a list
 * of DomainSchemaAttributeDto.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries
{
    using System;
    using System.Collections.Generic;

    using MediatR;

    using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;

    public class GetActiveDirectoryClassAttributesQuery : IRequest<List<DomainSchemaAttributeDto>>
    {
        public Guid DomainControllerId { get; set; }
        public ADSchemaClass SchemaClass { get; set; }
    }
}
