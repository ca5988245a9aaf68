using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace GalriVo.Geometry.Axes
{
    /// <summary>
    /// An axis by two points macro action
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class AxisBy2PointsMacroAction : SceneObjectMacroAction<IAxisReferenceable>, IAxisMacroAction
    {
        #region [-Properties-]

        /// <summary>
        /// First point's identifier.
        /// </summary>
        private IReferenceableIdentifier firstPointIdentifier;
        public IReferenceableIdentifier FirstPointIdentifier
        {
            get
            {
                return this.firstPointIdentifier;
            }
            set
            {
                // Assigning the same instance again is a no-op; an equal but distinct identifier
                // is still stored.
                if (ReferenceEquals(this.firstPointIdentifier, value))
                    return;

                this.firstPointIdentifier = value;
            }
        }

        /// <summary>
        /// Second point's identifier.
        /// </summary>
        private IReferenceableIdentifier secondPointIdentifier;
        public IReferenceableIdentifier SecondPointIdentifier
        {
            get
            {
                return this.secondPointIdentifier;
            }
            set
            {
                if (ReferenceEquals(this.secondPointIdentifier, value))
                    return;

                this.secondPointIdentifier = value;
            }
        }

		/// <summary>
		/// The first point type.
		/// </summary>
		private ProvidedPointType firstPointType;
		public ProvidedPointType FirstPointType
		{
			get { return this.firstPointType; }
			set { this.firstPointType = value; }
		}

		/// <summary>
		/// The second point type.
		/// </summary>
		private ProvidedPointType secondPointType;
		public ProvidedPointType SecondPointType
		{
			get { return this.secondPointType; }
			set { this.secondPointType = value; }
		}
		#endregion

        #region [-Constructor-]
        /// <summary>
        /// Initializes a new instance of the AxisBy2PointsMacroAction class.
        /// </summary>
        public AxisBy2PointsMacroAction()
        {
            this.firstPointIdentifier = null;
            this.secondPointIdentifier = null;
			// Both point types start as Unknown until a scene object or a reader supplies them.
			this.firstPointType = ProvidedPointType.Unknown;
			this.secondPointType = ProvidedPointType.Unknown;
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inSceneObject">AxisBy2Points from which to create the macro action</param>
        public AxisBy2PointsMacroAction(AxisBy2Points inSceneObject)
            : base(inSceneObject)
        {
            // A missing point is kept as a null identifier rather than failing, so an action can
            // be recorded for an axis whose points are not yet set.
            this.firstPointIdentifier = inSceneObject.FirstPoint == null ? null : inSceneObject.FirstPoint.CreateIdentifier();
            this.secondPointIdentifier = inSceneObject.SecondPoint == null ? null : inSceneObject.SecondPoint.CreateIdentifier();
			this.firstPointType = inSceneObject.FirstPointType;
			this.secondPointType = inSceneObject.SecondPointType;
		}

		/// <summary>
		/// Constructor by a reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		public AxisBy2PointsMacroAction(IReader inReader)
			: base(inReader)
		{
			// Fields are read in the same order WriteRaw writes them (first identifier, first
			// type, second identifier, second type), so any reordering must change both places
			// together.
			this.firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPointIdentifier");
			// The point type is stored as a single byte, so ProvidedPointType values must stay
			// within a byte for the cast back to give the same member.
			this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
			this.secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPointIdentifier");
			this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");
		}

		/// <summary>
		/// A constructor that makes a copy of the given item.
		/// </summary>
		/// <param name="inAxisBy2PointsMacroAction">The item to copy.</param>
		public AxisBy2PointsMacroAction(AxisBy2PointsMacroAction inAxisBy2PointsMacroAction)
			: this(inAxisBy2PointsMacroAction, null)
		{

		}

		/// <summary>
		/// A constructor that makes a copy of the given item.
		/// </summary>
		/// <param name="inAxisBy2PointsMacroAction">The item to copy.</param>
		/// <param name="inInfos">Some infos on the copying process.</param>
		public AxisBy2PointsMacroAction(AxisBy2PointsMacroAction inAxisBy2PointsMacroAction, CopyingInfos inInfos)
			: base(inAxisBy2PointsMacroAction, inInfos)
        {
            // The identifiers are shared with the source, not copied, so the copy refers to the
            // same point identifier objects.
            this.firstPointIdentifier = inAxisBy2PointsMacroAction.firstPointIdentifier;
            this.secondPointIdentifier = inAxisBy2PointsMacroAction.secondPointIdentifier;
			this.firstPointType = inAxisBy2PointsMacroAction.firstPointType;
			this.secondPointType = inAxisBy2PointsMacroAction.secondPointType;
		}

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the scene object associated with this macro action.
        /// </summary>
        /// <param name="inDocument" > The document </param>
        /// <returns>The scene object</returns>
		public ConstructionAxis GetSceneObject(IDocument inDocument)
		{
            // Each call builds a new AxisBy2Points from this action, so two calls give two
            // distinct scene objects.
            return new AxisBy2Points(inDocument, this);
        }

		#endregion

		#region [-Equality members-]

		/// <summary>
		/// Determines whether the current instance equals another one.
		/// Must be overriden.
		/// </summary>
		/// <param name="obj">The other object.</param>
		/// <returns>A boolean object indicating whether the two objects are equals</returns>
		public override bool Equals(object obj)
		{
			return this.Equals(obj as AxisBy2PointsMacroAction);
		}

		/// <summary>
		/// Gets the hashcode of the object.
		/// </summary>
		/// <returns>The hashcode of the object.</returns>
		public override int GetHashCode()
		{
			// The hash comes from the base only, so two actions that differ just in their points
			// can share a hash; this keeps it consistent with Equals, which also tests the base.
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines whether the current instance equals another one
		/// </summary>
		/// <param name="other">The other object</param>
		/// <returns>
		/// A boolean value indicating whether the object are equals
		/// </returns>
		public bool Equals(AxisBy2PointsMacroAction other)
		{
			if (other == null)
				return false;

			// object.Equals treats two null identifiers as equal, so two actions with no points
			// set compare equal on these fields.
			if (!object.Equals(this.firstPointIdentifier, other.firstPointIdentifier))
				return false;
			if (!object.Equals(this.secondPointIdentifier, other.secondPointIdentifier))
				return false;
			if (this.firstPointType != other.firstPointType)
				return false;
			if (this.secondPointType != other.secondPointType)
				return false;

			// The base comparison runs last, after the cheaper field checks have had a chance to
			// reject.
			return base.Equals(other);
		}
		#endregion

		#region [-IKnownObject-]
		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// The serializer's known types are all types registered with the application's
			// factory, so the context must be set up before this type is serialized.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region [-IWritable-]

		/// <summary>
		/// The identifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("52333CB8-BDC9-4DEF-B8A6-F2B827FA3ADC");

		/// <summary>
		/// Returns the identifier associated with this type.
		/// </summary>
		/// <returns>The identifier associated with this type.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}
		#endregion

		#region [-IReferenceable-]

		/// <summary>
		/// Gets the delegate to instanciate a known object
		/// </summary>
		/// <returns>The delegate</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Used by the factory to create an empty instance before its data is read.
			return () => { return new AxisBy2PointsMacroAction(); };
		}

		/// <summary>
		/// Gets the delegate to instanciate a known object with a reader
		/// </summary>
		/// <returns>The delegate</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (reader) => { return new AxisBy2PointsMacroAction(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(AxisBy2PointsMacroAction) };
		}

		/// <summary>
		/// Makes a copy of the current object
		/// </summary>
		/// <returns>A copy of the current object</returns>
		public override object Clone()
		{
			return new AxisBy2PointsMacroAction(this);
		}

		/// <summary>
		/// Makes a copy of the current object
		/// </summary>
		/// <param name="inInfos">Some infos on the copying process.</param>
		/// <returns>A copy of the current object</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AxisBy2PointsMacroAction(this, inInfos);
		}
		#endregion

		#region [-IWritable-]
		/// <summary>
		/// Writes the object raw data.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>The size of the object.</returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			// Base data is written first, then the four fields in the order that ReadRaw and the
			// reader constructor expect.
			long size = base.WriteRaw(inWriter);

			size += inWriter.WriteWritable("FirstPointIdentifier", this.firstPointIdentifier);
			// The enum is narrowed to a byte on write, matching ReadEnumAsByte on read.
			size += inWriter.WriteEnumAsByte<ProvidedPointType>("FirstPointType", (Byte)this.firstPointType);
			size += inWriter.WriteWritable("SecondPointIdentifier", this.secondPointIdentifier);
			size += inWriter.WriteEnumAsByte<ProvidedPointType>("SecondPointType", (Byte)this.secondPointType);			
			return size;
		}
		#endregion

		#region [-IReadable-]
		/// <summary>
		/// Reads the object raw data.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// The base reads its part first so the stream is positioned at this type's fields.
			base.ReadRaw(inReader);

			this.firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPointIdentifier");
			this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
			this.secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPointIdentifier");
			this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");			
		}
		#endregion
    }
}
