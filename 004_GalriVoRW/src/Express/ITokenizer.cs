using System;
using System.Threading;
using GalriVo.Core.Types;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Turns an express text stream into a chain of tokens starting at a RootToken.
    /// </summary>
    public interface ITokenizer
    {
        RootToken GetTokens(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, bool inReadOnlyHeader, out bool outIsCorrupt);
    }
}
