/*
 * Passes file chunks from one producer to one consumer through a bounded channel per transfer id.
 * Create or CreateDownload registers the channel and returns its writer. WriteChunk pushes chunks
 * in and Read streams them out. The entry is removed when Read ends or Complete is called. With a
 * bounded capacity in Wait mode, writers pause while the reader lags, which limits the chunks held
 * in memory.
 */
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using System.Collections.Concurrent;
using System.Threading.Channels;

namespace Pelbefen.Web.API.Hubs
{

    public class RemoteFileTransferStore
    {
        private readonly ConcurrentDictionary<Guid, Channel<RemoteFileManagerFileChunkDto>> channels = new();

        public ChannelWriter<RemoteFileManagerFileChunkDto> Create(Guid transferId)
        {
            // Buffers eight chunks. The single-reader and single-writer options let the channel
            // skip multi-party synchronization, so only one reader and one writer may use it at a
            // time.
            Channel<RemoteFileManagerFileChunkDto> channel = Channel.CreateBounded<RemoteFileManagerFileChunkDto>(new BoundedChannelOptions(8)
            {
                FullMode = BoundedChannelFullMode.Wait,
                SingleReader = true,
                SingleWriter = true
            });
            return this.Add(transferId, channel);
        }

        public ChannelWriter<RemoteFileManagerFileChunkDto> CreateDownload(Guid transferId)
        {
            // Same as Create, but with room for sixteen chunks.
            Channel<RemoteFileManagerFileChunkDto> channel = Channel.CreateBounded<RemoteFileManagerFileChunkDto>(new BoundedChannelOptions(16)
            {
                FullMode = BoundedChannelFullMode.Wait,
                SingleReader = true,
                SingleWriter = true
            });
            return this.Add(transferId, channel);
        }

        private ChannelWriter<RemoteFileManagerFileChunkDto> Add(Guid transferId, Channel<RemoteFileManagerFileChunkDto> channel)
        {
            // A duplicate transfer id throws and leaves the existing channel in place.
            if (!this.channels.TryAdd(transferId, channel))
            {
                throw new InvalidOperationException($"Transfer {transferId} already exists.");
            }

            return channel.Writer;
        }

        public async IAsyncEnumerable<RemoteFileManagerFileChunkDto> Read(Guid transferId, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // An unknown id yields an empty sequence rather than an error.
            if (!this.channels.TryGetValue(transferId, out Channel<RemoteFileManagerFileChunkDto>? channel))
            {
                yield break;
            }

            try
            {
                // The loop ends when the writer completes. If the writer completed with an
                // exception, that exception is rethrown here.
                await foreach (RemoteFileManagerFileChunkDto chunk in channel.Reader.ReadAllAsync(cancellationToken))
                {
                    yield return chunk;
                }
            }
            finally
            {
                // Runs on normal end, on error, or when the consumer stops early, so each transfer
                // can be read only once.
                this.channels.TryRemove(transferId, out _);
            }
        }

        public async Task WriteChunk(Guid transferId, RemoteFileManagerFileChunkDto chunk, CancellationToken cancellationToken = default)
        {
            if (!this.channels.TryGetValue(transferId, out Channel<RemoteFileManagerFileChunkDto>? channel))
            {
                // Chunks for an unknown or already finished transfer are dropped silently.
                return;
            }

            try
            {
                await channel.Writer.WriteAsync(chunk, cancellationToken);
            }
            catch (Exception ex)
            {
                // A failed or cancelled write completes the channel with that exception, so the
                // reader sees the error. The exception is not rethrown to the caller.
                channel.Writer.TryComplete(ex);
            }
        }

        public void Complete(Guid transferId, Exception? exception = null)
        {
            // Removing the entry first makes later WriteChunk calls a no-op. A running reader
            // still holds the channel and drains the chunks left in it.
            if (this.channels.TryRemove(transferId, out Channel<RemoteFileManagerFileChunkDto>? channel))
            {
                channel.Writer.TryComplete(exception);
            }
        }
    }
}
