/*
 * Stores file contents as objects in an S3 bucket, or an S3-compatible service, described by a
 * FileRepository whose JSON configuration holds the bucket, region, service address and keys. Each
 * object key is the resource id, a dot and its extension. CreateAsync and RemoveAsync pick the
 * first S3 repository from the data context, while GetAsync uses the repository already attached
 * to the resource. All three build a new client through CreateClient, and UpdateAsync reuses
 * CreateAsync, so an update overwrites the object under the same key.
 */
namespace Pelbefen.BusinessLogic.Services.Core._FileResource;

using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;

public sealed class S3FileRepositoryStrategy : IFileRepositoryStrategy
{
    private readonly ILogger _logger;
    private readonly DAOContext _context;

    public S3FileRepositoryStrategy(ILogger logger, DAOContext context)
    {
        _logger = logger;
        _context = context;
    }

    public async Task<Guid?> CreateAsync(FileResource fileResource)
    {
        // Takes the first S3 repository returned; if there is none, nothing is uploaded and
        // Content is left in place.
        var repository = (await _context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.S3)).Data.FirstOrDefault();
        if (repository == null)
        {
            return null;
        }

        _logger?.LogDebug("File location - Amazon S3");

        // Set before the upload, so the resource points at this repository even if the upload then
        // fails.
        fileResource.FileRepositoryId = repository.Id;

        // With an extension of pdf, the key is the id text followed by ".pdf".
        string objectName = $"{fileResource.Id}.{fileResource.GetExtension()}";
        string bucketName = GetBucketName(repository);
        byte[] fileData = fileResource.Content;

        // Client creation sits outside the try, so a configuration or decryption failure
        // propagates from here and Content is not cleared.
        IAmazonS3 client = await CreateClient(repository);

        try
        {
            using var fileStream = new MemoryStream(fileData);
            var request = new PutObjectRequest()
            {
                BucketName = bucketName,
                Key = objectName,
                InputStream = fileStream,
                ContentType = fileResource.ContentType
            };
            await client.PutObjectAsync(request);
            _logger?.LogDebug($"Successfully uploaded {objectName} to {bucketName}.");
            return fileResource.Id;
        }
        catch (AmazonS3Exception e)
        {
            _logger?.LogError($"Could not upload {objectName} to {bucketName}: '{e.Message}'");
            return null;
        }
        finally
        {
            // Runs after success, after a logged S3 failure, and when any other exception escapes,
            // so the bytes are dropped from the resource in every case past this point.
            fileResource.Content = null;
            fileResource.ContentLength = 0;
        }
    }

    public async Task<FileResource> GetAsync(FileResource fileResource)
    {
        _logger?.LogDebug("[GET] File location - Amazon S3");
        // Without the attached repository there is no configuration to read, so the resource comes
        // back unchanged.
        if (fileResource.FileRepository == null)
        {
            _logger?.LogDebug("[GET] File FileRepository was null");
            return fileResource;
        }

        string objectName = $"{fileResource.Id}.{fileResource.GetExtension()}";
        string bucketName = GetBucketName(fileResource.FileRepository);

        IAmazonS3 client = await CreateClient(fileResource.FileRepository);

        GetObjectRequest request = new GetObjectRequest()
        {
            BucketName = bucketName,
            Key = objectName
        };

        try
        {
            using (GetObjectResponse response = await client.GetObjectAsync(request))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                await response.ResponseStream.CopyToAsync(memoryStream);
                byte[] file = memoryStream.ToArray();
                fileResource.Content = file;
                fileResource.ContentLength = file.Length;
                _logger?.LogDebug($"[GET] File: {file?.Length ?? -1} {fileResource.ContentType} {fileResource.Name}");
                return fileResource;
            }
        }
        catch (Exception e)
        {
            // Any failure, including a missing object, leaves Content as it was on entry, and
            // callers see no exception.
            _logger?.LogError("[GET] Error getting file " + objectName + ": " + e.Message);
            return fileResource;
        }
    }

    public async Task<bool> UpdateAsync(FileResource fileResource)
    {
        _logger?.LogDebug("[UPDATE] File location - Amazon S3");
        try
        {
            Guid? id = await CreateAsync(fileResource);
            // Returns false when CreateAsync returned null or when an exception escapes
            // CreateAsync.
            return id.HasValue;
        }
        catch (Exception ex)
        {
            _logger?.LogError("[UPDATE] Failed - " + ex.ToString());
            return false;
        }
    }

    private string GetBucketName(FileRepository repository)
    {
        try
        {
            // A configuration of the JSON literal null gives a null config and so a null bucket
            // name; a parse error is logged and gives the empty string.
            AmazonS3ConfigurationParams? config = JsonConvert.DeserializeObject<AmazonS3ConfigurationParams>(repository.Configuration);
            return config?.BucketName;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex.ToString());
        }
        return "";
    }

    public async Task<IAmazonS3> CreateClient(FileRepository repository)
    {
        try
        {
            var credentials = JsonConvert.DeserializeObject<AmazonS3ConfigurationParams>(repository.Configuration);
            string keyId = credentials.AccessKey;
            // The stored secret key is encrypted and is decrypted here each time a client is
            // created.
            string key = SecretCryptography.Decrypt(credentials.SecretAccessKey);
            BasicAWSCredentials basic = new BasicAWSCredentials(keyId, key);

            AmazonS3Config config = new AmazonS3Config();
            if (!string.IsNullOrEmpty(credentials.Region))
            {
                // Left at the SDK default when no region is set.
                config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(credentials.Region);
            }

            if (!string.IsNullOrEmpty(credentials.InstanceAddress))
            {
                config.ServiceURL = credentials.InstanceAddress;
                // Path-style addressing puts the bucket in the URL path instead of the host name,
                // which custom service addresses generally need.
                config.ForcePathStyle = true;
            }

            return new AmazonS3Client(basic, config);
        }
        catch (Exception ex)
        {
            // Logged and rethrown, so callers of CreateAsync, GetAsync and RemoveAsync receive the
            // exception.
            _logger?.LogError(ex, "Failed to create AmazonS3 client.");
            throw;
        }
    }

    public async Task<bool> RemoveAsync(FileResource fileResource)
    {
        // Deletes from the current first S3 repository rather than from
        // fileResource.FileRepository, and sets FileRepositoryId to that repository.
        FileRepository repository = (await _context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.S3)).Data.FirstOrDefault();

        if (repository == null)
        {
            return false;
        }

        _logger?.LogDebug("File location - Amazon S3");
        fileResource.FileRepositoryId = repository.Id;
        string objectName = $"{fileResource.Id}.{fileResource.GetExtension()}";
        string bucketName = GetBucketName(repository);

        IAmazonS3 client = await CreateClient(repository);

        try
        {
            // Any exception from the delete is logged and turned into false.
            await client.DeleteObjectAsync(bucketName, objectName);
            _logger?.LogDebug($"Successfully deleted {objectName} from {bucketName}.");
            return true;
        }
        catch (Exception e)
        {
            _logger?.LogError($"Could not delete {objectName} from {bucketName}: '{e.Message}'");
            return false;
        }
    }
}
