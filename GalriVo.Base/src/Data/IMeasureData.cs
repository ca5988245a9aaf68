using System;
using System.Collections.Generic;
using System.ComponentModel;

using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IMeasureData"/> interface define basic behavior for <see cref="MeasureData"/> implementation.
  /// </summary>
  public interface IMeasureData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Represent the type of measure contains in the data.
    /// </summary>
    MeasureTypes Types { get; set; }

    /// <summary>
    /// Represent the date of the sensor measure.
    /// </summary>
    DateTime Date { get; set; }

    /// <summary>
    /// Represent the name of the sensor that generate the measurement data.
    /// </summary>
    string SensorName { get; set; }

    /// <summary>
    /// Represent the list of measure values.
    /// </summary>
    List<IMeasureValue> Measures { get; set; }

    /// <summary>
    /// Determines if the list of measures contains the specific type of a measure value.
    /// </summary>
    /// <typeparam name="TMeasureValue">The type of measure.</typeparam>
    /// <returns>True if the list contains this type, else false.</returns>
    bool Contains<TMeasureValue>() where TMeasureValue : class, IMeasureValue;

    /// <summary>
    /// Returns the copy of the first measure value that corresponds to the specific type.
    /// </summary>
    /// <typeparam name="TMeasureValue">The type of measure.</typeparam>
    /// <returns>The first measure value if it exists, else null.</returns>
    TMeasureValue First<TMeasureValue>() where TMeasureValue : class, IMeasureValue;

    /// <summary>
    /// Retrieves a copy of the list of measure corresponding to the specific type.
    /// </summary>
    /// <typeparam name="TMeasureValue">The type of measure.</typeparam>
    /// <returns>If the list contains this type, returns it's elements, else an empty list.</returns>
    IEnumerable<TMeasureValue> Enumerate<TMeasureValue>() where TMeasureValue : class, IMeasureValue;

    /// <summary>
    /// Add an element to the measure list with an auto update of the measure field.
    /// </summary>
    /// <param name="inMeasureValue">The measure to add in the list.</param>
    void Add(IMeasureValue inMeasureValue);

    /// <summary>
    /// Clear the measures list with an auto update of the measure field.
    /// </summary>
    void Clear();
  }
}
