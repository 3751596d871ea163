/*
 * Pulls chunks lazily from an async enumerator and copies their bytes into the caller's buffers,
 * keeping the current chunk and the read offset in it between calls. Every read overload goes
 * through the Memory-based ReadAsync, and the synchronous Read blocks on it. Seeking, writing and
 * length are not supported, and disposing the stream disposes the enumerator.
 */
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.API.Hubs
{
    /// <summary>
    /// Read-only, forward-only stream over the chunks of a transfer, so a transfer can be sent as
    /// a file response while its chunks are still arriving.
    /// </summary>
    public class RemoteFileTransferReadStream : Stream
    {
        /// <summary>
        /// Obtained once in the constructor with the constructor's token, which is the token
        /// observed while moving to the next chunk.
        /// </summary>
        private readonly IAsyncEnumerator<RemoteFileManagerFileChunkDto> chunks;
        private readonly CancellationToken cancellationToken;
        /// <summary>
        /// current is the chunk being drained and offset the next unread byte in it; finished
        /// becomes true once the enumerator is exhausted and then stays true.
        /// </summary>
        private byte[] current = Array.Empty<byte>();
        private int offset;
        private bool finished;
        private long position;

        public RemoteFileTransferReadStream(IAsyncEnumerable<RemoteFileManagerFileChunkDto> chunks, CancellationToken cancellationToken)
        {
            this.chunks = chunks.GetAsyncEnumerator(cancellationToken);
            this.cancellationToken = cancellationToken;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => position; set => throw new NotSupportedException(); }

        public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
        {
            // Loops past empty chunks and chunks whose content is null, so a return of 0 only ever
            // means the end of the stream, as Stream callers expect.
            while (!finished && offset >= current.Length)
            {
                if (await chunks.MoveNextAsync())
                {
                    current = chunks.Current?.Content ?? Array.Empty<byte>();
                    offset = 0;
                }
                else
                {
                    finished = true;
                }
            }
            if (finished)
            {
                return 0;
            }
            // Copies at most what is left of the current chunk: a 10000-byte chunk read with a
            // 4096-byte buffer returns 4096, 4096 and then 1808 before the next chunk is fetched.
            int count = Math.Min(buffer.Length, current.Length - offset);
            current.AsMemory(offset, count).CopyTo(buffer);
            offset += count;
            position += count;
            return count;
        }

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
            => ReadAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();

        public override int Read(byte[] buffer, int offset, int count)
            => ReadAsync(buffer.AsMemory(offset, count), this.cancellationToken).AsTask().GetAwaiter().GetResult();

        public override async ValueTask DisposeAsync()
        {
            await chunks.DisposeAsync();
            await base.DisposeAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                chunks.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }
            base.Dispose(disposing);
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
