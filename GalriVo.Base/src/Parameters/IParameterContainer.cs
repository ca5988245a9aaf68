using GalriVo.Base.Parameters.ParameterTypes;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalriVo.Base.Parameters
{
    /// <summary>
    /// Object exposing its properties as parameters and forwarding their change events.
    /// </summary>
    public interface IParametersContainer : INotifyPropertyChanged
    {
        /// <summary>
        /// Get each used parameter type recursively
        /// </summary>
        /// <returns></returns>
        IParameterTypeTree GetParameterTypeTree();

        /// <summary>
        /// Get each parameter recursively
        /// </summary>
        IList<IParameter> GetParameters();

        /// <summary>
        /// Register ```ParameterValueChanged``` event on all parameters ```Owner```
        /// </summary>
        void RegisterParametersEvent();

        /// <summary>
        /// Unregister ```ParameterValueChanged``` function on all parameters ```Owner```
        /// </summary>
        void UnregisterParametersEvent();

        /// <summary>
        /// Raised for changes on any contained parameter once RegisterParametersEvent has been
        /// called.
        /// </summary>
        event ParameterValueChangedEventHandler ParameterValueChanged;
    }

    /// <summary>
    /// inSender is the parameter whose value changed.
    /// </summary>
    public delegate void ParameterValueChangedEventHandler(IParameter inSender, ParameterValueChangedEventArgs inE);
}
