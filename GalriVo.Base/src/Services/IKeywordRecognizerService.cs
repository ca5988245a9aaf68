/*
 * Service whose only member is the settable IsRecognizeEnable flag.
 */
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    public interface IKeywordRecognizerService : IService
    {
        bool IsRecognizeEnable { get; set; }
    }
}
