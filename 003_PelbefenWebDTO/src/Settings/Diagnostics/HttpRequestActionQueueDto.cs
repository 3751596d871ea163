/*
 * Read model for one queued HTTP request and its outcome: its URL, method, content, headers and
 * authorization settings, then status, timing, result and error.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Settings.Diagnostics;

public class HttpRequestActionQueueDto : BaseDto
{
    public String Name { get; set; }
    public String RequestUrl { get; set; }
    public String Content { get; set; }
    public HttpMethodType HttpMethodType { get; set; }
    public HttpRequestAuthType AuthorizationType { get; set; }
    public String Headers { get; set; }
    public String AuthorizationParameters { get; set; }
    public Boolean DisableSSL { get; set; }
    public Int32 Status { get; set; }
    /// <summary>
    /// Seconds as a double, so 1.5 means one and a half seconds.
    /// </summary>
    public Double ExecutionTimeInSeconds { get; set; }
    public String Result { get; set; }
    public String Error { get; set; }
    /// <summary>
    /// Both dates are nullable and may be absent.
    /// </summary>
    public DateTime? CreatedDate { get; set; }
    public DateTime? ExecutedDate { get; set; }
}
