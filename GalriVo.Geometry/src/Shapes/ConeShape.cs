/*
 * Models a cone whose geometry lives in a single ConicalSurface, which is also the shape's only
 * face, and exposes its frame, radius and height as undoable properties. The surface stores no
 * height, only a semi-angle. Height is converted to and from that angle using the current radius,
 * so every path that sets a height needs the radius first. There are three persistence paths: data
 * contract members, the IReader constructor, and WriteRaw/ReadRaw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Shapes
{
	[DebuggerDisplay("ConeShape '{UserName}'")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class ConeShape : ExactShape, IConeShape, IEquatable<ConeShape>
	{
		#region Fields

		private const PropertyModifications SurfaceFramePM = PropertyModifications.Shape;
		private const PropertyModifications RadiusPM = PropertyModifications.Shape;
		private const PropertyModifications HeightPM = PropertyModifications.Shape;
		private ConicalSurface surface;
		private bool isDeserializing;
		private double? deserializedHeight;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Created on demand because data contract deserialization runs no constructor, so surface
		/// is still null when the first member arrives. Creating it here also rebuilds FaceList
		/// around it, so the face and the properties share one surface.
		/// </summary>
		private ConicalSurface Surface
		{
			get
			{
				if (surface == null)
				{
					surface = new ConicalSurface();
					FaceList = new System.Collections.Generic.List<Face>() { new SurfaceFace(surface) };
				}
				return surface;
			}
		}

		[DataMember(Name = "SurfFr")]
		public FrameRef SurfaceFrame
		{
			get { return Surface.Frame; }
			set { SetSurfaceFrame(value, true); }
		}

		public void SetSurfaceFrame(FrameRef inValue, bool inManageUndoRedo)
		{
			// SetByReference gets the old frame, the new frame and an apply callback. The callback
			// assigns the frame and raises the Shape change. inManageUndoRedo controls whether an
			// undo step is recorded.
			this.SetByReference(Surface.Frame, inValue, v => { Surface.Frame = v; OnPropertyChanged("SurfaceFrame", SurfaceFramePM); }, "SurfaceFrame", SurfaceFramePM, inManageUndoRedo);
		}


		/// <summary>
		/// Updates back references and assigns the frame directly, with no property change raised
		/// and no undo step recorded.
		/// </summary>
		public void SetSurfaceFrameRaw(FrameRef inValue)
		{
			this.ModifyBackReferencesRaw(Surface.Frame, inValue, "SurfaceFrame", SurfaceFramePM);
			Surface.Frame = inValue;
		}

		[LengthParameterType(Name = "ConeShape_Radius", ResourceType = typeof(Resources))]
		[DataMember(Name = "Rad")]
		public double Radius
		{
			get { return Surface.Radius; }
			set
			{
				// Only the radius is written and the semi-angle stays, so Height scales with it.
				// Radius 2 with height 1 gives angle atan(1); raising the radius to 4 then yields
				// height 2.
				this.SetValue(Surface.Radius, value, v => { Surface.Radius = v; OnPropertyChanged("Radius", RadiusPM); }, "Radius", true);
			}
		}

		[LengthParameterType(Name = "ConeShape_Height", ResourceType = typeof(Resources))]
		[DataMember(Name = "H")]
		public double Height
		{
			get { return HeightFromSemiAngle(Surface.Radius, Surface.SemiAngle); }
			set
			{
				// Data contract members without an Order are read in alphabetical order, so "H"
				// arrives before "Rad". The value is held until OnConeDeserialized, when the
				// radius is known.
				if (isDeserializing) { deserializedHeight = value; return; }
				// The old value passed for undo is the derived height. The apply callback
				// recomputes the semi-angle from the current radius.
				this.SetValue(Height, value, v => { Surface.SemiAngle = SemiAngleFromHeight(Surface.Radius, v); OnPropertyChanged("Height", HeightPM); }, "Height", true);
			}
		}

		private static double HeightFromSemiAngle(double inRadius, double inSemiAngle)
		{ return 0.5 * inRadius / Math.Tan(inSemiAngle); }

		/// <summary>
		/// Radius 2 and height 1 give atan(0.5 * 2 / 1) = atan(1); HeightFromSemiAngle(2, atan(1))
		/// returns 0.5 * 2 / 1 = 1 again.
		/// </summary>
		private static double SemiAngleFromHeight(double inRadius, double inHeight)
		{ return Math.Atan(0.5 * inRadius / inHeight); }

		[OnDeserializing]
		private void OnConeDeserializing(StreamingContext inContext)
		{ isDeserializing = true; }

		[OnDeserialized]
		private void OnConeDeserialized(StreamingContext inContext)
		{
			// The flag is cleared first so later Height assignments go through the undoable
			// setter. Then the buffered height is converted with the radius that has now been
			// read, and the buffer is dropped.
			isDeserializing = false;
			if (deserializedHeight.HasValue)
				Surface.SemiAngle = SemiAngleFromHeight(Surface.Radius, deserializedHeight.Value);
			deserializedHeight = null;
		}

		#endregion Properties

		#region Constructors

		public ConeShape()
			: this(Color.White, new ConicalSurface())
		{ }

		/// <summary>
		/// The height becomes a semi-angle before the surface exists, so the surface is built from
		/// radius and angle.
		/// </summary>
		public ConeShape(Color inColor, FrameRef inSurfaceFrame, double inRadius, double inHeight)
			: this(inColor, new ConicalSurface(false, inSurfaceFrame, inRadius, SemiAngleFromHeight(inRadius, inHeight)))
		{ }

		/// <summary>
		/// The same surface object goes into the face list and the field.
		/// </summary>
		protected ConeShape(Color inColor, ConicalSurface inConicalSurface)
			: base(inColor, new System.Collections.Generic.List<Face>() { new SurfaceFace(inConicalSurface) })
		{ surface = inConicalSurface; }

		protected ConeShape(IReader inReader)
			: base(inReader)
		{
			// Radius is read before Height, so the Height setter converts using the radius just
			// read. isDeserializing is false on this path, so the height goes straight through
			// SetValue.
			inReader.ReadByReference<FrameRef>("SurfaceFrame", this, r => { SurfaceFrame = r; }, PropertyModifications.Shape);
			Radius = inReader.ReadDouble("Radius");
			Height = inReader.ReadDouble("Height");
		}

		public ConeShape(ConeShape inConeShape)
			: this(inConeShape, null)
		{ }

		/// <summary>
		/// The base copy fills FaceList, and the field takes the surface of its first face. If that
		/// surface is not a ConicalSurface, the field stays null and the Surface getter later
		/// creates a fresh surface and a new face list.
		/// </summary>
		public ConeShape(ConeShape inConeShape, CopyingInfos inInfos)
			: base(inConeShape, inInfos)
		{ surface = FaceList[0].GetSurface() as ConicalSurface; }

		#endregion Constructors

		#region IEquatable

		public override bool Equals(object obj)
		{
			return Equals(obj as ConeShape);
		}

		#endregion IEquatable

		#region IShape

		public override Range3D ComputeBox()
		{
			// Reads the field rather than Surface, so computing a box never creates a surface or
			// replaces FaceList.
			if (surface == null)
				return Range3D.Empty;

			Frame frame = surface.Frame.Fr;
			double radius = surface.Radius;
			// Box encloses plus and minus radius along Vx and Vy from the origin and runs from the
			// origin up Height along Vz.
			return new Range3D(-radius, radius, -radius, radius, 0.0, Height).ToAbsolute(frame);
		}

		public override void Unreference(bool inManageUndoRedo)
		{
			// The frame back reference is released before the base releases its own references.
			SetSurfaceFrame(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		#endregion IShape

		#region IMeshMaker

		public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
		{
			return new ConeMeshMaker(inParameters, inOwner, this);
		}

		#endregion IMeshMaker

		#region ISimilar

		public override bool IsSimilar(object inOther)
		{
			// Only the type is checked here; the base comparison covers the rest.
			ConeShape cone2 = inOther as ConeShape;
			if (cone2 == null) return false;
			return base.IsSimilar(cone2);
		}

		#endregion ISimilar

		#region IEquatable

		public bool Equals(ConeShape other)
		{
			if (other == null) return false;
			return base.Equals(other);
		}

		#endregion IEquatable

		#region IEqualisable

		public override bool Equalise(object inOther)
		{
			ConeShape cone2 = inOther as ConeShape;
			if (cone2 == null) return false;
			return base.Equalise(inOther);
		}

		#endregion IEqualisable

		#region IKnownObject

		/// <summary>
		/// Gives the data contract serializer every type registered in the known object factory.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{ return ApplicationContext.Current.KnownObjectFactory.GetAll(); }

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		private static readonly Guid TypeIdentifier = new Guid("BE7617BD-A0B6-4B17-B8C4-2AE49FA6DD80");

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new ConeShape();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (reader) => new ConeShape(reader);
		}


		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ConeShape) };
		}

		#endregion IKnownObject

		#region ICloneable

		public override object Clone()
		{
			return new ConeShape(this);
		}

		#endregion ICloneable

		#region ICopyable

		public override object Copy(CopyingInfos inInfos)
		{
			return new ConeShape(this, inInfos);
		}

		#endregion ICopyable

		#region Serializable

		protected override long WriteRaw(IWriter inWriter)
		{
			long result = base.WriteRaw(inWriter);
			// Frame, radius and height are written in the same order ReadRaw reads them, so the
			// radius is set before the height is converted.
			result += inWriter.WriteByReference("SurfaceFrame", SurfaceFrame);
			result += inWriter.WriteDouble("Radius", Radius);
			result += inWriter.WriteDouble("Height", Height);
			return result;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadByReference<FrameRef>("SurfaceFrame", this, r => { SurfaceFrame = r; }, PropertyModifications.Shape);
			Radius = inReader.ReadDouble("Radius");
			Height = inReader.ReadDouble("Height");
		}

		#endregion Serializable
	}
}
