/*
 * Updates a stored FileRepository from a command. It loads the record, overwrites its name,
 * configuration and DralaDexId, and can make it the default. For S3 repositories it rewrites the
 * secret access key inside the JSON configuration before saving and committing. A blank key in the
 * request keeps the old key, re-protected. A new key is encrypted, so for S3 a key sent in the
 * request is stored only in encrypted form.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core._FileResource;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.DTO.Core.FileRepository.Commands;

namespace Pelbefen.BusinessLogic.Core.FileRepository.CommandHandlers
{
    /// <summary>
    /// Implementation of logic for updating a FileRepository.
    /// </summary>
    public class UpdateFileRepositoryCommandHandler : UpdateCommandHandler<UpdateFileRepositoryCommand, Domain.Entities.Resources.FileRepository>
    {
        public UpdateFileRepositoryCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.Resources.FileRepository> GetCRUDDAORepository()
        {
            return _context.FileRepositoryDAORepository;
        }

        public override async Task<ICommandResult> Handle(UpdateFileRepositoryCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var item = await _context.FileRepositoryDAORepository.GetAsync(request.Id);
                var fileRepository = item.Data.FirstOrDefault();
                // The previous configuration is kept because the S3 branch reads the old secret
                // key from it after the property is overwritten below.
                var oldConf = fileRepository.Configuration;
                // A null configuration from the request is stored as an empty string.
                fileRepository.Configuration = request.Configuration ?? "";
                // Every update stamps the record with the context's DralaDexId, whatever value it
                // held before.
                fileRepository.DralaDexId = _context.DralaDexId;
                fileRepository.Name = request.Name;
                // Only a true Default does anything here. A false value leaves the stored flag as
                // it was, so this command never clears a default.
                if (request.Default)
                {
                    // Runs before this record's flag is set, and passes this record's Id as the
                    // one repository to leave out.
                    await _context.FileRepositoryDAORepository.SetAllDefaultFalseExcept(fileRepository.Id);
                    fileRepository.Default = true;
                }
                if (fileRepository.Type == Shared.FileRepositoryType.S3)
                {
                    // The request's JSON is parsed here, not the stored one, so all other S3
                    // settings come from the request.
                    var conf = JsonConvert.DeserializeObject<AmazonS3ConfigurationParams>(request.Configuration);
                    if (string.IsNullOrEmpty(conf.SecretAccessKey))
                    {
                        // Use old if new is empty
                        string oldKey = JsonConvert.DeserializeObject<AmazonS3ConfigurationParams>(oldConf).SecretAccessKey;
                        // An empty old key is kept unchanged. A non-empty one goes through
                        // SecretCryptography.Reprotect, and that result is what gets stored.
                        conf.SecretAccessKey = string.IsNullOrEmpty(oldKey) ? oldKey : SecretCryptography.Reprotect(oldKey);
                    }
                    else
                    {
                        // Encrypt new key
                        conf.SecretAccessKey = SecretCryptography.Encrypt(conf.SecretAccessKey);
                    }
                    // The rewritten settings replace the raw configuration assigned above, so only
                    // this serialized form is saved.
                    fileRepository.Configuration = JsonConvert.SerializeObject(conf);
                }

                // The edit is persisted by the CommitAsync that follows, and the result carries
                // only the repository's Id.
                await _context.FileRepositoryDAORepository.EditAsync(fileRepository);
                await _context.CommitAsync();
                return new CommandResult(fileRepository.Id);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
