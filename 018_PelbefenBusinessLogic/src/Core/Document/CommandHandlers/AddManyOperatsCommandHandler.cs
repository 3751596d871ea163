/*
 * Creates a run of copies of one stored document, one for each denominator in the request's
 * inclusive range, so that each copy differs from the base only in its denominator attribute and
 * its ids. Handle loads the base document with its attribute values, finds the denominator
 * attribute's id by name, and passes both to GetDocumentCopy once per number. All copies are added
 * first and committed together at the end. For example, DenominatorFrom 2 and DenominatorTo 4 add
 * three documents whose denominator values are 2, 3 and 4.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Commands;

namespace Pelbefen.BusinessLogic.Core.Document.CommandHandlers
{
    /// <summary>
    /// Operat split command handler. Split document on two from base document till last number:
    /// base document + additionall documents
    /// </summary>
    public class AddManyOperatsCommandHandler : CreateCommandHandler<AddManyOperatsCommand, Domain.Entities.Core.Documents.Document>
    {
        private readonly ICallingUserService callingUserService;

        public AddManyOperatsCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
            : base(context, mapper, serviceProvider)
        {
            callingUserService = serviceProvider.GetService<ICallingUserService>();
        }

        /// <summary>
        /// Define needed repository
        /// </summary>
        /// <returns></returns>
        protected override ICRUDDAORepository<Domain.Entities.Core.Documents.Document> GetCRUDDAORepository()
        {
            return _context.DocumentRepository;
        }

        /// <summary>
        /// Add requested operat quantity to database based on base document model
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override async Task<ICommandResult> Handle(AddManyOperatsCommand request, CancellationToken cancellationToken)
        {
            // AttributeValues are loaded with the document because GetDocumentCopy maps them onto
            // each copy and edits them there.
            var query = new Utilities.DataQueries.DataQuery().AddWith("AttributeValues");

            var getDocResult = await _context.DocumentRepository.GetAsync(request.DocumentId, query);
            var document = getDocResult.Data.FirstOrDefault();
            if (document == null)
            {
                // A missing base document ends the call before anything is added.
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }
            // The id is a nullable Guid; when no id comes back, copies keep the base document's
            // denominator value unchanged.
            var denominatorAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdByName("DocumentOperatDenominator");
            // Both ends are inclusive; when DenominatorFrom is greater than DenominatorTo the loop
            // adds nothing and the call still reaches the commit and returns OK.
            for(var i = request.DenominatorFrom; i <= request.DenominatorTo; i++)
            {
                var doc = GetDocumentCopy(document, i, denominatorAttributeId);
                await _context.DocumentRepository.AddAsync(doc);
            }
            // The single commit runs only after every copy has been added.
            await _context.CommitAsync();
            return new CommandResult(Utilities.ResultStatus.OK);
        }

        /// <summary>
        /// Every copy gets a new document id and a new id on each attribute value, so no added row
        /// reuses a key of the base document or of another copy.
        /// </summary>
        private Domain.Entities.Core.Documents.Document GetDocumentCopy(Domain.Entities.Core.Documents.Document d, int denominator, Guid? denominatorAttributeId)
        {
            var newDoc = mapper.Map<Domain.Entities.Core.Documents.Document>(d);
            newDoc.Id = Guid.NewGuid();
            foreach (var item in newDoc.AttributeValues)
            {
                item.Id = Guid.NewGuid();
                if (denominatorAttributeId != null && item.AttributeId == denominatorAttributeId)
                {
                    item.NumericValue = denominator;
                }
            }
            return newDoc;
        }
    }
}
