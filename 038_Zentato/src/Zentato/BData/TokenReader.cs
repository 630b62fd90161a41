/*
 * Turns bytes from the stream into Tokens with one token of lookahead. Look reads a byte and
 * caches it, and the next Read or TryRead returns that cached token once instead of reading. Look
 * always reads a fresh byte and overwrites the cache, so two Look calls in a row lose the first
 * token. A byte that is not a whitelisted token comes back as Unknown.
 */
using Zentato.BData.Util;
using System.Runtime.CompilerServices;

namespace Zentato.BData
{
    public class TokenReader
    {
        private readonly IPowerReadableStream powerStream;
        private Tokens token;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TokenReader(IPowerReadableStream powerStream)
        {
            this.powerStream = powerStream;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Invalidate()
        {
            // Discards a cached token, for callers that read a payload straight from the stream
            // after calling Look.
            token = Tokens.Unknown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryRead(out Tokens token)
        {
            if (this.token > 0)
            {
                token = this.token;
                this.token = Tokens.Unknown;
                return true;
            }

            // With nothing cached, one byte is read. A byte outside the whitelist yields Unknown
            // and false, and the cache is left unchanged.
            int data = powerStream.UnsafeReadByte();
            if (data.IsToken())
            {
                token = (Tokens)(byte)data;
                return true;
            }
            token = Tokens.Unknown;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tokens Read()
        {
            if (token > 0)
            {
                var localToken = token;
                token = Tokens.Unknown;
                return localToken;
            }
            
            int data = powerStream.UnsafeReadByte();
            if (data.IsToken())
            {
                return (Tokens)(byte)data;
            }
            return Tokens.Unknown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tokens Look()
        {
            int data = powerStream.UnsafeReadByte();
            if (data.IsToken())
            {
                token = (Tokens)(byte)data;
            }
            else
            {
                token = Tokens.Unknown;
            }

            return token;
        }
    }
}
