/*
 * Simulates a sensor named in its constructor that reports one temperature and one hygrometry
 * reading, drawn at random around fixed ranges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  public class VirtualTempHygrSensor : ISensor, ISensorDataProvider
  {
    private const double MinTemperature = 15;
    private const double MaxTemperature = 30;
    private const double MinHygrometry = 70;
    private const double MaxHygrometry = 90;
    private readonly SensorData data;

    public VirtualTempHygrSensor()
    {
      data = new SensorData
      {
        Name = "MyVirtualTempHygrSensor"
      };
    }

    #region ISensor Members

    public string Name
    {
      get { return data.Name; }
    }

    #endregion

    #region ISensorDataProvider Members

    public ISensorData Data
    {
      get { return data; }
    }

    #endregion

    #region ISensor Members

    public IMeasureData GetMeasure()
    {
      var rndm = new Random();
      // Random.Next excludes its upper bound, so temperature is an integer from 13 to 31 and
      // hygrometry from 68 to 91, reaching two below each minimum and one above each maximum; a
      // new Random is made on every call.
      var temperature = rndm.Next((int)MinTemperature - 2, (int)MaxTemperature + 2);
      var hygrometry = rndm.Next((int)MinHygrometry - 2, (int)MaxHygrometry + 2);
      var result = new MeasureData(new List<IMeasureValue>() { new TemperatureMeasureValue(temperature), new HygrometryMeasureValue(hygrometry) });
      result.SensorName = Name;
      return result;
    }

    #endregion
  }
}
