/*
 * Service whose only member is the settable IsUserMovementsEnable flag.
 */
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    public interface IUserMovementsService : IService
    {
        bool IsUserMovementsEnable { get; set; }
    }
}
