using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Axes
{
	/// <summary>
	/// A construction axis base class.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class ConstructionAxis : SceneObject, IAxisReferenceable
	{
		#region Public properties
		/// <summary>
		/// The extent of the axis
		/// </summary>
		private Range2D extent;
		[DataMember]
		public Range2D Extent
		{
			get { return this.extent; }
			set
			{
				this.SetValue
				(
					this.extent,
					value,
					(v) =>
					{
						this.extent = v;
						// OptionallyInvalidates lets listeners decide whether an extent change
						// needs the geometry rebuilt.
						this.OnPropertyChanged("Extent", PropertyModifications.OptionallyInvalidates);
					},
					@"Extent",
					true
				);
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ConstructionAxis class.
		/// </summary>
		public ConstructionAxis()
		{
			// A new axis starts with an empty extent until one is set or read.
			this.extent = Range2D.Empty;
		}

		/// <summary>
		/// A constructor.
		/// </summary>
		/// <param name="inIdentifier">The axis identifier</param>
		internal protected ConstructionAxis(Guid inIdentifier)
			: base(inIdentifier)
		{ }

        /// <summary>
        /// A constructor by  a reader.
        /// </summary>
        /// <param name="inReader">The reader</param>
        protected ConstructionAxis(IReader inReader)
            : base(inReader)
        {
            this.extent = inReader.ReadReadableStruct<Range2D>("Extent");
        }

		/// <summary>
		/// A constructor that creates a copy of the given instance
		/// </summary>
		/// <param name="inBasicAxisProvider">The instance to copy</param>
		public ConstructionAxis(ConstructionAxis inBasicAxisProvider)
			: this(inBasicAxisProvider, null)
		{
		}

		/// <summary>
		/// A constructor that creates a copy of the given instance
		/// </summary>
		/// <param name="inAxis">The instance to copy</param>
		/// <param name="inInfos">Some infos on the copying process.</param>
		public ConstructionAxis(ConstructionAxis inAxis, CopyingInfos inInfos)
			: base(inAxis, inInfos)
		{
			// The extent is copied through a new Range2D so the copy and the source are
			// independent.
			this.extent = new Range2D(inAxis.extent);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="inDocument">The document containing this support</param>
		/// <param name="inMacroAction">The macro action specifying this axis</param>
		public ConstructionAxis(IDocument inDocument, ISceneObjectMacroAction inMacroAction)
			: base(inDocument, inMacroAction)
		{ }
		#endregion

		#region Public methods

		/// <summary>
		/// Gets the default selection object for this type.
		/// </summary>
		/// <returns>The default selection object</returns>
		public override ISelection3D GenerateDefaultSelection()
		{
			// The default selection refers to this axis in its own direction, not reversed.
			return new AxisSelection3D(this, new AxisReference(this, false));
		}

		/// <summary>
		/// Gets a value indicating the geometry provider types that this provider provides 
		/// </summary>
		public override GeometryProviderTypes GeometryTypes
		{
			// Unlike AxisReference, the axis itself does not list Direction among its types,
			// although it does provide directions.
			get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Layer; }
		}

		/// <summary>
		/// Determines whether the current instance is similar to another one
		/// </summary>
		/// <param name="inOther">The other object</param>
		/// <returns>
		/// A boolean value indicating whether the objects are similar
		/// </returns>
		public override bool IsSimilar(object inOther)
		{
			ConstructionAxis other = inOther as ConstructionAxis;
			if (other == null)
				return false;

			if (!this.extent.Equals(other.extent))
				return false;

			return base.IsSimilar(inOther);
		}

		/// <summary>
		/// Determines whether the current instance is equal to another one
		/// </summary>
		/// <param name="other">The other object</param>
		/// <returns>
		/// A boolean value indicating whether the objects are equal
		/// </returns>
		public bool Equals(ConstructionAxis other)
		{
			if (other == null)
				return false;

			if (!this.extent.Equals(other.extent))
				return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Equalises with some object.
		/// </summary>
		/// <param name="inOther">The other object</param>
		/// <returns>
		/// A boolean value indicating whether the equalisation was performed
		/// </returns>
		public override bool Equalise(object inOther)
		{
			ConstructionAxis other = inOther as ConstructionAxis;
			if (other == null)
				return false;

			bool retVal = false;
			if (!this.extent.Equals(other.extent))
			{
				this.Extent = other.extent;
				retVal = true;
			}

			return retVal | base.Equalise(inOther);
		}
		#endregion

		#region [IAxisReferenceable Implementation]

		/// <summary>
		/// Gets a boolean value indicating whether the geometry provider is the result of a spatial mapping
		/// </summary>
		public virtual bool IsSpatialMappingResult
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether the provider has the requested axis
		/// </summary>
		/// <param name="inAxisType">The type of requested axis</param>
		/// <returns>whether the provider has the requested axis</returns>
		public bool HasAxis(ProvidedAxisType inAxisType)
		{
			// The axis type is ignored; the axis exists exactly when MakeGeometry returns a value,
			// and the geometry is rebuilt on each call.
			return this.MakeGeometry() != null;
		}

		/// <summary>
		/// Gets the relative axis
		/// </summary>
		/// <param name="inAxisType">The wished axis</param>
		/// <returns>The relative axis</returns>
		public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
		{
			BoundedAxis? geometry = this.MakeGeometry();
			// With no geometry, the X axis is returned as a fallback instead of an error, so
			// callers should check HasAxis first.
			if (geometry == null) return Axis.OX;

			return geometry.Value.Axis;
		}

		/// <summary>
		/// Gets the relative bounded axis
		/// </summary>
		/// <param name="inAxisType">The wished bounded axis</param>
		/// <param name="inLinearTolerance">The linear tolerance</param>
		/// <param name="inAngularTolerance">The angular tolerance</param>
		/// <returns>The relative bounded axis</returns>
		public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
		{
			BoundedAxis? geometry = this.MakeGeometry();
			// With no geometry, a bounded axis on X centred on the origin is returned; the
			// tolerances are not used here.
			if (geometry == null) return BoundedAxis.OXCentered;

			return geometry.Value;
		}
		#endregion

		#region [IDirectionProvider Implementation]

		/// <summary>
		/// Gets a boolean value indicating whether the provider has the requested direction
		/// </summary>
		/// <param name="inDirectionType">The type of requested direction</param>
		/// <returns>whether the provider has the requested direction</returns>
		public bool HasDirection(ProvidedDirectionType inDirectionType)
		{
			return this.MakeGeometry() != null;
		}

		/// <summary>
		/// Gets the relative direction
		/// </summary>
		/// <param name="inDirectionType">The wished direction</param>
		/// <param name="outOrigin">The origin of the direction</param>
		/// <returns>The relative direction</returns>
		public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
		{
			BoundedAxis? geometry = this.MakeGeometry();
			// The origin is set before the null check because an out parameter must be assigned on
			// every return path.
			outOrigin = Point.P0;

			if (geometry == null) return UnitVector.VX;

			outOrigin = geometry.Value.Po;
			return geometry.Value.Vx;
		}
		#endregion

		#region [-MakeGeometry-]

		/// <summary>
		/// Makes the axis geometry.
		/// </summary>
		/// <returns>The axis geometry.</returns>
		protected abstract BoundedAxis? MakeGeometry();
		#endregion

		#region [-ISnappingManager-]

		/// <summary>
		/// Gets the nearest positioning frame for this geometry provider
		/// </summary>
		/// <param name="outSize">The display size</param>
		/// <returns> The position frame</returns>
		public override Frame GetGoNearFrame(out Range3D outSize)
		{
			// Uses fixed tolerances of 0.01 and 10 degrees; the frame is placed at the bounded
			// axis origin Po, which is the origin when there is no geometry.
			Frame retVal = new Frame(this.GetRelativeBoundedAxis(ProvidedAxisType.Unknown, 0.01, Angle.DegreesToRadians(10)).Po);
			outSize = Range3D.Empty;
			return retVal;
		}
		#endregion

		#region IWritable Members

		/// <summary>
		/// Gets the macro action for this instance.
		/// </summary>
		/// <returns>The macro action</returns>
		public abstract IMacroAction GetMacroAction();
		#endregion

		#region IKnownObject Members

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns></returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ConstructionAxis) };
		}
		#endregion

		#region [IWritable-]
		/// <summary>
		/// Writes the object raw data.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>The size of the object.</returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long size = base.WriteRaw(inWriter);

			// The extent is written after the base data, in the same position ReadRaw reads it
			// back.
			size += inWriter.WriteWritableStruct("Extent", ref this.extent);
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
			base.ReadRaw(inReader);

            // Reads the extent after the base, matching the order written by WriteRaw.
            this.extent = inReader.ReadReadableStruct<Range2D>("Extent");
		}
		#endregion
	}
}
