/*
 * Holds a parameter whose value comes from a computation rather than being set directly. It keeps
 * the last computed result and a status next to the value that Parameter<T> reads through its
 * path. Subclasses supply the dependency list and the Compute step. FormulaParameter, for example,
 * stores its result through the protected ComputedValue setter and then sets Status. Both setters
 * raise PropertyChanged, so listeners can follow each recomputation.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Parameters
{
    /// <summary>
    /// Clase <see cref="ComputedParameter{T}"/>.
    /// </summary>
    public abstract class ComputedParameter<T> : Parameter<T>, IComputedParameter
    {
        #region Member variables

        /// <summary>
        /// Set to OutOfDate by both constructors; only this class or a subclass can change it,
        /// through the protected setter.
        /// </summary>
        private ComputedParameterStatus status;

        private T computedValue;

        #endregion

        #region Properties

        /// <inheritdoc />
        public IEnumerable<IParameter> Dependencies => this.GetDependencies();

        /// <inheritdoc />
        public ComputedParameterStatus Status
        {
            get => this.status;
            protected set
            {
                // An unchanged status returns early, so PropertyChanged for Status is raised only
                // when the status really changes.
                if (value == this.status)
                    return;

                this.status = value;
                this.OnPropertyChanged(nameof(this.Status));
            }
        }

        /// <inheritdoc />
        public T ComputedValue
        {
            get => this.computedValue;
            protected set
            {
                // Unlike Status there is no equality check, so every assignment raises
                // PropertyChanged, even when the same value is stored again.
                this.computedValue = value;
                this.OnPropertyChanged(nameof(this.ComputedValue));
            }
        }

        #endregion

        #region Constructors

        /// <inheritdoc />
        protected ComputedParameter(ParameterTypes.ParameterType<T> inParameterType, IParametersContainer inOwner, ParameterTypes.IParameterTypePath inPath) 
            : base(inParameterType, inOwner, inPath)
        {
            this.status = ComputedParameterStatus.OutOfDate;
            this.computedValue = default(T);
        }

        /// <inheritdoc />
        protected ComputedParameter(ParameterTypes.ParameterType<T> inParameterType, IParametersContainer inOwner, ParameterTypes.IParameterTypePath inPath, ParameterInfos.IParameterInfo inInfo) 
            : base(inParameterType, inOwner, inPath, inInfo)
        {
            this.status = ComputedParameterStatus.OutOfDate;
            this.computedValue = default(T);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Gets the dependencies of this <see cref="ComputedParameter{T}"/>.
        /// </summary>
        /// <returns>IEnumerable&lt;IParameter&gt;.</returns>
        protected abstract IEnumerable<IParameter> GetDependencies();

        /// <inheritdoc />
        public abstract bool Compute();
        #endregion
    }
}
