/*
 * Holds a named file's bytes and content type, with optional links to a repository, an attachment
 * id and its creator.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Resources;
using System;

namespace Pelbefen.Domain.Entities;

public class FileResource : BaseModel
{
  /// <summary>
  /// The constructor does not set ContentLength, so it stays 0 until a caller assigns it.
  /// </summary>
  public FileResource(byte[] content, string contentType, string name)
  {
    ContentType = contentType;
    Name = name;
    Content = content;
  }
  public FileResource() { }
  public string Name { get; set; } = null!;
  public byte[] Content { get; set; }
  public string ContentType { get; set; }
  public int ContentLength { get; set; }
  public string? JiraAttachmentId { get; set; }
  public Guid? FileRepositoryId { get; set; }
  public FileRepository? FileRepository { get; set; }
  public string? CreatedBy { get; set; }
  public Guid? CreatedByUserId { get; set; }
  public UserIdentityEF? CreatedByUser { get; set; }
  public DateTime CreatedDate { get; set; }

  /// <summary>
  /// Returns the text after the last dot, so "report.v2.pdf" gives "pdf". A name with no dot
  /// returns the whole name, and a name made only of dots gives null.
  /// </summary>
  public string? GetExtension()
  {
    return Name.Split('.', StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
  }
}
