/*
 * Helpers for parameter containers: building parameters from the container's type tree, finding a
 * parameter by its type, and attaching or detaching a property-changed handler together with the
 * container's parameter events. Unregister undoes Register when it is given the same handler.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Validation;

#endregion

namespace GalriVo.Base.Extensions
{
    public static class ParametersContainerExtensions
    {
        #region Genarate Parameters

        public static List<IParameter> GenerateParameters(this IParametersContainer inParametersContainer, ParameterTypeFilters inFilter)
        {
            // Without a type tree, the list is returned empty.
            List<IParameter> parameters = new List<IParameter>(10);
            IParameterTypeTree parameterTypeTree = inParametersContainer.GetParameterTypeTree();
            if (parameterTypeTree != null)
            {
                IEnumerable<IParameterTypePath> parameterTypePaths = parameterTypeTree.GetParameterTypePaths(inFilter);
                foreach (IParameterTypePath ppath in parameterTypePaths)
                {
                    // Paths that produce null are left out, and the remaining parameters are
                    // sorted with ParameterComparer.
                    IParameter newParameter = ppath.GenerateParameter(inParametersContainer, ppath, null);
                    if (newParameter != null)
                    {
                        parameters.Add(newParameter);
                    }
                }
                parameters.Sort(new ParameterComparer());
            }
            return parameters;
        }

        #endregion


        #region Get Parameters

        public static IParameter GetParameterByParameterType(this IParametersContainer inParametersContainer, IParameterType inParameterType)
        {
            IEnumerable<IParameter> pars = inParametersContainer.GetParameters();
            foreach (IParameter par in pars)
            {
                // Parameter types are matched by reference; the first match wins, and null means
                // none was found.
                if (par.ParameterType == inParameterType)
                {
                    return par;
                }
            }
            return null;
        }

        #endregion


        #region Register

        public static void Register(this IParametersContainer inParametersContainer, PropertyChangedEventHandler inPropertyChangedEventHandler)
        {
            // Parameter events are registered before the handler is attached, and Unregister
            // removes both in the same order.
            inParametersContainer.RegisterParametersEvent();
            inParametersContainer.PropertyChanged += inPropertyChangedEventHandler;
        }


        public static void Unregister(this IParametersContainer inParametersContainer, PropertyChangedEventHandler inPropertyChangedEventHandler)
        {
            inParametersContainer.UnregisterParametersEvent();
            inParametersContainer.PropertyChanged -= inPropertyChangedEventHandler;
        }

        #endregion
    }
}
