/*
 * Service with a get-only property returning an IList of ISensor.
 */
using GalriVo.Base.Data;
using GalriVo.Core.Services;
using System.Collections.Generic;

namespace GalriVo.Base.Services
{
    public interface IAcquisitionService : IService
    {
        IList<ISensor> Sensors { get; }
    }
}
