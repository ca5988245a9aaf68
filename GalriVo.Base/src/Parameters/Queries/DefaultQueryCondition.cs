/*
 * Wraps the data of one query condition in an editable, serializable object. The data object is
 * created with this instance, read from a reader, or cloned for this instance when copying. It
 * drives equality, equalising, the text and the tool tip. Serialization writes the base state and
 * then the data under the Data name, and reading follows the same order. The type supplies a fixed
 * type identifier and factory delegates that build an instance either without arguments or from a
 * reader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Parameters.Queries
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class DefaultQueryCondition : Editable, IQueryCondition, IEquatable<DefaultQueryCondition>
    {
        #region Member variables

        /// <summary>
        /// Returned by GetTypeIdentifier for every instance of this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("3209960E-F94D-44D2-A831-8076A0843083");

        private QueryConditionData data;

        #endregion

        #region Properties
        
        [DataMember]
        public QueryConditionData Data
        {
            get => this.data;
            // The assignment and the PropertyChanged call, flagged as a data modification, run
            // inside the callback handed to SetValue together with the old and new values.
            set => this.SetValue(this.data, value, v =>
                {
                    this.data = v;
                    OnPropertyChanged(nameof(Data), PropertyModifications.Data);
                }, nameof(Data), true);
        }
        #endregion

        #region Constructors

        /// <inheritdoc />
        public DefaultQueryCondition()
        {
            // The data object receives this instance when it is created.
            this.data = new QueryConditionData(this);
        }

        protected DefaultQueryCondition(IReader inReader)
            : base(inReader)
        {
            // Read under the same name that WriteRaw writes it.
            this.data = inReader.ReadReadable<QueryConditionData>(nameof(this.Data));
        }

        public DefaultQueryCondition(DefaultQueryCondition inQueryCondition)
            : this(inQueryCondition, null)
        {
        }

        public DefaultQueryCondition(DefaultQueryCondition inQueryCondition, CopyingInfos inInfos)
            : base(inQueryCondition, inInfos)
        {
            // The source's data is cloned with the new instance passed in, instead of being shared
            // by reference.
            this.data = (QueryConditionData)inQueryCondition.data.Clone(this);
        }
        #endregion
        #region Methods

        /// <inheritdoc />
        public override string ToString()
        {
            // Null data yields just the class name followed by a space.
            return LocalizedClassName + " " + this.data?.ToString();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            return obj is DefaultQueryCondition ? this.Equals(obj as DefaultQueryCondition) : false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc />
        public bool Equals(DefaultQueryCondition other)
        {
            if (other == null)
                return false;

            // Data is compared first; base equality is checked only when the data match.
            if (!this.data.Equals(other.data))
                return false;

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            DefaultQueryCondition other = inOther as DefaultQueryCondition;
            if (other == null)
                return false;

            bool hasChanged = false;

            // The |= operator does not short-circuit, so both the data and the base are equalised,
            // and the method returns true if either of them changed.
            hasChanged |= this.data.Equalise(other.data);

            hasChanged |= base.Equalise(other);

            return hasChanged;
        }

        /// <summary>
        /// Gets the types that are registered as known due to the application context.
        /// </summary>
        /// <returns>IEnumerable&lt;Type&gt;.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute, so the serializer gets its known types from the
            // current application context's factory each time it asks.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new DefaultQueryCondition();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new DefaultQueryCondition(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(DefaultQueryCondition) };
        }

        public override object Clone()
        {
            return new DefaultQueryCondition(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new DefaultQueryCondition(this);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long count = base.WriteRaw(inWriter);
            // Data is written after the base state; ReadRaw reads in the same order.
            count += inWriter.WriteWritable(nameof(this.Data), this.data);
            
            return count;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Replaces the current data object with the one read.
            this.data = inReader.ReadReadable<QueryConditionData>(nameof(this.Data));
        }
        #endregion

        #region Static

        public static string LocalizedClassName => Resources.QueryCondition_QueryCondition;

        /// <inheritdoc />
        protected override string GetToolTip()
        {
            // The tool tip is the data text alone, without the class name that ToString adds.
            return this.Data.ToString();
        }

        /// <inheritdoc />
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.querycondition";
        }

        /// <inheritdoc />
        IQueryConditionData IQueryConditionDataProvider.Data => this.Data;

        /// <inheritdoc />
        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // The view model wraps this instance; the context and options are not used.
            return new EditableViewModel<DefaultQueryCondition>(this);
        }
        #endregion
    }
}
