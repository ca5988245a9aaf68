using System;
using System.Collections.Generic;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Anchors
{
    /// <summary>
    ///     <para>
    ///         Represents a 'Modify WorldAnchor' <see cref="MacroAction"/>.
    ///     </para>
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ModifyWorldAnchorMacroAction : MacroAction, IEquatable<ModifyWorldAnchorMacroAction>
    {
        #region Members

        /// <summary>
        /// Stable identifier for this type in the known object factory. Changing it would stop
        /// saved macros from resolving to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("24037A67-A98C-4E13-B5D8-E9B89570DC66");
        /// <summary>
        /// May be null: the parameterless constructor leaves it null.
        /// </summary>
        private byte[] data;

        #endregion

        #region Properties

        /// <summary>
        ///     <para>
        ///         Gets or sets the <see cref="WorldAnchor"/> data.
        ///     </para>
        /// </summary>
        [DataMember]
        public byte[] Data
        {
            get
            {
                // Returns the stored array itself, not a copy, so callers share it.
                return data;
            }
            set
            {
                // Plain assignment with no notification or undo step, unlike WorldAnchor.Data.
                data = value;
            }
        }

        /// <summary>
        ///     <para>
        ///         Gets a value indicating whether or not the current <see cref="MacroAction"/> contains a <see cref="File"/>.
        ///     </para>
        /// </summary>
        /// <returns><c>true</c> if the current <see cref="MacroAction"/> contains a <see cref="File"/>; otherwise, <c>false</c>.</returns>
        public override bool ContainsFile
        {
            get
            {
                // Always true, whatever Data holds.
                return true;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="ModifyWorldAnchorMacroAction"/> class.
        ///     </para>
        /// </summary>
        public ModifyWorldAnchorMacroAction()
            : base()
        {
            // Null, not an empty array, until Data is assigned or read.
            this.data = null;
        }
        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="ModifyWorldAnchorMacroAction"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inData">The <see cref="WorldAnchor"/> data.</param>
        public ModifyWorldAnchorMacroAction(byte[] inData)
        {
            // The caller's array is kept as is and not copied.
            this.data = inData;
        }
        private ModifyWorldAnchorMacroAction(IReader inReader) : base(inReader)
        {
            // Reader constructor used by the known object factory delegate.
            this.data = inReader.ReadBytes(nameof(Data));
        }
        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="ModifyWorldAnchorMacroAction"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inModifyWorldAnchorMacroAction">The <see cref="ModifyWorldAnchorMacroAction"/> to copy.</param>
        public ModifyWorldAnchorMacroAction(ModifyWorldAnchorMacroAction inModifyWorldAnchorMacroAction)
            : this(inModifyWorldAnchorMacroAction, null)
        { }
        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="ModifyWorldAnchorMacroAction"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inModifyWorldAnchorMacroAction">The <see cref="ModifyWorldAnchorMacroAction"/> to copy.</param>
        /// <param name="inInfos">The <see cref="CopyingInfos"/> to use.</param>
        public ModifyWorldAnchorMacroAction(ModifyWorldAnchorMacroAction inModifyWorldAnchorMacroAction, CopyingInfos inInfos)
            : base(inModifyWorldAnchorMacroAction, inInfos)
        {
            // The array is shared with the source even when copying infos are given; mutating one
            // changes the other.
            this.data = inModifyWorldAnchorMacroAction.data;
        }

        #endregion
        #region Methods

        /// <summary>
        ///     <para>
        ///         Returns a string that represents the current instance.
        ///     </para>
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            // Fixed text that does not include the data.
            return "ModifyWorldAnchorMacroAction";
        }

        /// <summary>
        ///     <para>
        ///         Indicates whether this instance and a specified object are equal.
        ///     </para>
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns><c>true</c> if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ModifyWorldAnchorMacroAction);
        }

        /// <summary>
        ///     <para>
        ///         Returns the hash code for this instance.
        ///     </para>
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Identity-based hash, independent of the value equality used by Equals.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        ///     <para>
        ///         Gets the knowns types of this object.
        ///     </para>
        /// </summary>
        /// <returns>The know types of this object.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Called by the DataContract serializer through the KnownType attribute.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        ///     <para>
        ///         Determines whether this instance equals another specified <see cref="ModifyWorldAnchorMacroAction"/>.
        ///     </para>
        /// </summary>
        /// <param name="other">The <see cref="ModifyWorldAnchorMacroAction"/> to compare to this instance.</param>
        /// <returns><c>true</c> if the other object equals this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(ModifyWorldAnchorMacroAction other)
        {
            if (other == null)
                return false;
            // Byte arrays are compared element by element, so two different arrays with the same
            // content are equal. Two nulls are also equal.
            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(data, other.data))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        ///     <para>
        ///         Gets the type's unique identifier.
        ///     </para>
        /// </summary>
        /// <returns>The type's unique identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        ///     <para>
        ///         Gets the delegate to use to instanciate a known type.
        ///     </para>
        /// </summary>
        /// <returns>A <see cref="InstanciateKnownObjectDelegate"/> to use to instanciate the known type.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds an empty action with null data, to be filled in afterwards.
            return () => { return new ModifyWorldAnchorMacroAction(); };
        }
        /// <summary>
        ///     <para>
        ///         Gets the delegate to use to instanciate a known type with an <see cref="IReader"/>.
        ///     </para>
        /// </summary>
        /// <returns>A <see cref="InstanciateWithReaderKnownObjectDelegate"/> to use to instanciate the known type.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Goes through the private reader constructor, which reads Data itself.
            return (reader) => new ModifyWorldAnchorMacroAction(reader);
        }

        /// <summary>
        ///     <para>
        ///         Gets the known types of this object.
        ///     </para>
        /// </summary>
        /// <returns>The know types of this object.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ModifyWorldAnchorMacroAction) };
        }

        /// <summary>
        ///     <para>
        ///         Makes a clone of this instance.
        ///     </para>
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public override object Clone()
        {
            // Clone is a copy without infos, so it also shares the data array.
            return new ModifyWorldAnchorMacroAction(this);
        }
        /// <summary>
        ///     <para>
        ///         Makes a copy of this instance.
        ///     </para>
        /// </summary>
        /// <param name="inInfos">The <see cref="CopyingInfos"/> to use.</param>
        /// <returns>A copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ModifyWorldAnchorMacroAction(this, inInfos);
        }

        /// <summary>
        ///     <para>
        ///         Writes all custom primitives (and parent's ones if needed) values with the specified <see cref="IWriter"/>.
        ///     </para>
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter"/> to use.</param>
        /// <returns>The amount of writtent bytes.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            var size = base.WriteRaw(inWriter);
            // Must stay after the base fields; ReadRaw and the reader constructor read in the same
            // order.
            size += inWriter.WriteBytes(nameof(Data), this.data);
            return size;
        }

        /// <summary>
        ///     <para>
        ///         Reads all primitives (and parent's ones if needed) values with the specified <see cref="IReader"/>.
        ///     </para>
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/> to use.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Replaces the array reference with the freshly read bytes.
            this.data = inReader.ReadBytes(nameof(Data));
        }

        #endregion
    }
}
