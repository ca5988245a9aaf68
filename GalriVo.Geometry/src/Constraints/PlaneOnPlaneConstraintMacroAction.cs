/*
 * Records a plane-on-plane constraint as a serializable macro action, adding the kind of source
 * plane and the kind of destination plane to the distance, pair and constraint data of its base
 * classes. It can be captured from a live PlaneOnPlaneConstraint, read from a stream, or copied.
 * CreateConstraint rebuilds the constraint in a document. Both kinds are written as single bytes
 * after all base fields and are always read back, with no file version check.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// Through this attribute, the data contract serializer calls GetKnownType by name to learn
    /// which types may appear.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class PlaneOnPlaneConstraintMacroAction :
        DistanceConstraintMacroAction<PlaneOnPlaneConstraint>,
        IPlaneOnPlaneConstraintMacroAction,
        IEquatable<PlaneOnPlaneConstraintMacroAction>
    {
        /// <summary>
        /// Fixed for the class and returned by GetTypeIdentifier, so every instance reports the
        /// same identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D91E9475-3A45-4FBD-9C34-B80EF8D83AC0");

        private ProvidedPlaneType sourcePlaneType;
        [DataMember]
        public ProvidedPlaneType SourcePlaneType
        {
            get { return sourcePlaneType; }
            set { sourcePlaneType = value; }
        }

        private ProvidedPlaneType destinationPlaneType;
        [DataMember]
        public ProvidedPlaneType DestinationPlaneType
        {
            get { return destinationPlaneType; }
            set { destinationPlaneType = value; }
        }

        /// <summary>
        /// Both plane kinds start Unknown. The base levels keep their field defaults: distance 0,
        /// null identifiers, false flags and Guid.Empty.
        /// </summary>
        public PlaneOnPlaneConstraintMacroAction()
        {
            this.sourcePlaneType = ProvidedPlaneType.Unknown;
            this.destinationPlaneType = ProvidedPlaneType.Unknown;
        }

        /// <summary>
        /// The base levels capture distance, identifiers, owner and invalid flag first.
        /// inPositionableSceneObject may be null, which becomes Guid.Empty.
        /// </summary>
        public PlaneOnPlaneConstraintMacroAction(PlaneOnPlaneConstraint inSceneObject, GalriVo.Geometry.Scenes.IPositionableSceneObject inPositionableSceneObject)
            : base(inSceneObject, inPositionableSceneObject)
        {
            this.sourcePlaneType = inSceneObject.SourcePlaneType;
            this.destinationPlaneType = inSceneObject.DestinationPlaneType;
        }


        /// <summary>
        /// Both kind bytes are read unconditionally after the base fields, so the stream must hold
        /// both in the order WriteRaw writes them.
        /// </summary>
        protected PlaneOnPlaneConstraintMacroAction(IReader inReader) : base(inReader)
        {
            this.sourcePlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("SourcePlaneType");
            this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
        }
        /// <summary>
        /// Copies with null CopyingInfos; Clone uses this path.
        /// </summary>
        public PlaneOnPlaneConstraintMacroAction(PlaneOnPlaneConstraintMacroAction inPlaneOnPlaneConstraintMacroAction) : this(inPlaneOnPlaneConstraintMacroAction, null)
        {

        }

        /// <summary>
        /// The base levels copy their fields first, then the two plane kinds are copied as values.
        /// </summary>
        public PlaneOnPlaneConstraintMacroAction(PlaneOnPlaneConstraintMacroAction inPlaneOnPlaneConstraintMacroAction, CopyingInfos inInfos) : base(inPlaneOnPlaneConstraintMacroAction, inInfos)
        {
            sourcePlaneType = inPlaneOnPlaneConstraintMacroAction.sourcePlaneType;
            destinationPlaneType = inPlaneOnPlaneConstraintMacroAction.destinationPlaneType;
        }

        public override bool Equals(object obj)
        {
            // The as cast turns any other type into null, which the typed Equals treats as not
            // equal.
            return this.Equals(obj as PlaneOnPlaneConstraintMacroAction);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override IConstraint CreateConstraint(IDocument inDocument)
        {
            // Builds the constraint from this action's stored data in the given document, the
            // reverse of the capturing constructor.
            return new PlaneOnPlaneConstraint(inDocument, this);
        }

        /// <summary>
        /// Compares the two plane kinds, then the distance, identifiers and invalid flag through
        /// the base classes.
        /// </summary>
        public bool Equals(PlaneOnPlaneConstraintMacroAction other)
        {
            if (other == null)
                return false;

            if (this.sourcePlaneType != other.sourcePlaneType)
                return false;

            if (this.destinationPlaneType != other.destinationPlaneType)
                return false;

            return base.Equals(other);
        }

        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns all types registered with the known object factory, for the data contract
            // serializer.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Yields a default instance with both kinds Unknown, for callers that fill it in
            // later.
            return () => new PlaneOnPlaneConstraintMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The lambda reaches the protected reader constructor, so a caller holding only the
            // delegate can build an instance from a stream.
            return (reader) => new PlaneOnPlaneConstraintMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PlaneOnPlaneConstraintMacroAction) };
        }

        public override object Clone()
        {
            // Clone is Copy with no CopyingInfos.
            return new PlaneOnPlaneConstraintMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new PlaneOnPlaneConstraintMacroAction(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // The length adds one byte per plane kind to the base length. Each kind is cast to
            // byte here and cast back in ReadRaw.
            long len = base.WriteRaw(inWriter);
            len += inWriter.WriteEnumAsByte<ProvidedPlaneType>("SourcePlaneType", (byte)sourcePlaneType);
            len += inWriter.WriteEnumAsByte<ProvidedPlaneType>("DestinationPlaneType", (byte)destinationPlaneType);

            return len;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Base fields first, then source kind, then destination kind, in the same order as
            // WriteRaw.
            base.ReadRaw(inReader);

            this.sourcePlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("SourcePlaneType");
            this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
        }
    }
}
