/*
 * Holds two settable ITolerancesProvider values, Default and Current, plus a method that returns a
 * provider without taking arguments.
 */
using GalriVo.Base.Types;
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    public interface IDefaultTolerancesService : IService
    {
        #region Properties

        ITolerancesProvider Default { get; set; }

        ITolerancesProvider Current { get; set; }
        #endregion Properties

        #region Methods

        ITolerancesProvider GetTolerancesProvider();
        #endregion Methods
    }
}
