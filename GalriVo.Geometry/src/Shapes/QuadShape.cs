using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Representations;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Shapes
{
	/// <summary>
	/// Class QuadShape : a simple quad shape (2 triangle).
	/// </summary>
	[DebuggerDisplay("QuadShape '{UserName}'")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class QuadShape : ExactShape, IQuadShape, IEquatable<QuadShape>
	{
		#region Fields

		/// <summary>
		/// Identifier for this type of editable.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("29196AE3-47E8-47D8-8EE9-029AA20395FB");

		/// <summary>
		/// Modifications of <see cref="QuadFrame"/> property.
		/// </summary>
		private const PropertyModifications QuadFramePM = PropertyModifications.Standard;

		/// <summary>
		/// Modifications of <see cref="LengthX"/> property.
		/// </summary>
		private const PropertyModifications LengthXPM = PropertyModifications.Standard;

		/// <summary>
		/// Modifications of <see cref="LengthY"/> property.
		/// </summary>
		private const PropertyModifications LengthYPM = PropertyModifications.Standard;

		/// <summary>
		/// Quad frame.
		/// </summary>
		private FrameRef quadFrame;

		/// <summary>
		/// Length of quad in X.
		/// </summary>
		private double lengthX;

		/// <summary>
		/// Length of quad in Y.
		/// </summary>
		private double lengthY;

		#endregion

		#region Properties

		/// <summary>
		/// The quad frame.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public FrameRef QuadFrame
		{
			get { return quadFrame; }
			set { SetQuadFrame(value, true); }
		}

		/// <summary>
		/// Method to set <see cref="QuadFrame"/> property value.
		/// </summary>
		/// <param name="inValue"> The new value. </param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> this action is managed for undo/redo.</param>
		public void SetQuadFrame(FrameRef inValue, bool inManageUndoRedo)
		{
			// The field is assigned only inside the callback, so the base can record the old value
			// for undo and update back references before the change is applied and raised.
			this.SetByReference(this.quadFrame, inValue, delegate(FrameRef v) { this.quadFrame = v; this.OnPropertyChanged("QuadFrame", PropertyModifications.Standard); }, "QuadFrame", PropertyModifications.Standard, inManageUndoRedo);
		}

		/// <summary>
		/// Updates the value of the <see cref="QuadFrame"/> property.
		/// Method used to modify value without trigger undo/redo or property changed events.
		/// </summary>
		public void SetQuadFrameRaw(FrameRef inValue)
		{
			// Back references are moved from the old frame to the new one even in the raw path, so
			// the reference graph stays consistent while undo and change events are skipped.
			this.ModifyBackReferencesRaw(quadFrame, inValue, "QuadFrame", PropertyModifications.Standard);
			this.quadFrame = inValue;
		}

		/// <summary>
		/// Identifier of the <see cref="QuadFrame"/> property.
		/// </summary>
		[DataMember(Name = "QuadFrId")]
		public int QuadFrameId
		{
			get
			{
				// A missing frame is written as -1, so a reader has to treat -1 as "no frame" and
				// not as a valid reference id.
				if (quadFrame == null)
				{
					return -1;
				}
				else
				{
					return quadFrame.RefId;
				}
			}
			set
			{
				// The id is resolved into the frame through the base, so after data contract
				// deserialization the field holds the referenced FrameRef, not the raw id.
				this.ResolveReference(value, quadFrame, delegate(IReferenceable r) { this.quadFrame = (FrameRef)r; }, "QuadFrame", PropertyModifications.Standard);
			}
		}

		/// <summary>
		/// The length x(X or Y depending on whether the shape is horizontal or vertical).
		/// </summary>
		[LengthParameterType(Name = "QuadShape_LengthX", ResourceType = typeof(Resources))]
		[DataMember(Name = "LX")]
		public double LengthX
		{
			get { return lengthX; }
			set { SetLengthX(value, true); }
		}

		/// <summary>
		/// Method to set <see cref="LengthX"/> property value.
		/// </summary>
		/// <param name="inValue"> The new value. </param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> this action is managed for undo/redo.</param>
		public void SetLengthX(double inValue, bool inManageUndoRedo)
		{
			// Assignment and change notification sit together in the callback, so the raw setter
			// is the only way to change the length without raising LengthX.
			this.SetValue(this.lengthX, inValue, delegate(double v) { this.lengthX = v; this.OnPropertyChanged("LengthX", PropertyModifications.Standard); }, "LengthX", inManageUndoRedo);
		}

		/// <summary>
		/// Updates the value of the <see cref="LengthX"/> property.
		/// Method used to modify value without trigger undo/redo or property changed events.
		/// </summary>
		public void SetLengthXRaw(double inValue)
		{
			this.lengthX = inValue;
		}

		/// <summary>
		/// The length y (Y or Z depending on whether the shape is horizontal or vertical).
		/// </summary>
		[LengthParameterType(Name = "QuadShape_LengthY", ResourceType = typeof(Resources))]
		[DataMember(Name = "LY")]
		public double LengthY
		{
			get { return lengthY; }
			set { SetLengthY(value, true); }
		}

		/// <summary>
		/// Method to set <see cref="LengthY"/> property value.
		/// </summary>
		/// <param name="inValue"> The new value. </param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> this action is managed for undo/redo.</param>
		public void SetLengthY(double inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.lengthY, inValue, delegate(double v) { this.lengthY = v; this.OnPropertyChanged("LengthY", PropertyModifications.Standard); }, "LengthY", inManageUndoRedo);
		}

		/// <summary>
		/// Updates the value of the <see cref="LengthY"/> property.
		/// Method used to modify value without trigger undo/redo or property changed events.
		/// </summary>
		public void SetLengthYRaw(double inValue)
		{
			this.lengthY = inValue;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for cloning.
		/// </summary>
		public QuadShape()
			: this(Color.White, new BasicFrameRef(GalriVo.Base.Geometry.Frame.OXYZ), 0.2, 0.2)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public QuadShape(Color inColor, FrameRef inQuadFrame, double inLengthX, double inLengthY)
			: base(inColor, CreateFaces(inQuadFrame, inLengthX, inLengthY))
		{
			// Faces are built from the constructor arguments before these fields are set, so
			// CreateFaces receives its inputs as parameters and cannot read the fields.
			this.quadFrame = inQuadFrame;
			this.lengthX = inLengthX;
			this.lengthY = inLengthY;
		}

		/// <summary>
		/// Method that returns faces list according two directions.
		/// </summary>
		private static List<Face> CreateFaces(FrameRef inQuadFrame, double inLengthX, double inLengthY)
		{
			List<Face> faces = new List<Face>(2);

			// inQuadFrame must not be null here, because the faces are built before any null check
			// could run.
			Frame f = inQuadFrame.Fr;
			// The first face lies in the plane of the given frame, with its normal along the
			// frame's own axes.
			SurfaceFace face = new SurfaceFace(new PlanarSurface(true, new BasicFrameRef(f)));
			// Each face starts with an empty bound list, so its outline is never stored on the
			// face.
			face.SetBoundListRaw(new List<FaceBound>());
			faces.Add(face);

			// The second frame keeps the origin and Vx and uses -Vz as its second axis, giving an
			// opposite-facing plane through the same origin. The lengths are not used for either
			// face.
			f = new Frame(f.Vx, -f.Vz, f.Po);
			// The false flag, unlike the true flag on the first surface, marks this plane as the
			// back side of the quad.
			face = new SurfaceFace(new PlanarSurface(false, new BasicFrameRef(f)));
			face.SetBoundListRaw(new List<FaceBound>());
			faces.Add(face);

			return faces;
		}

		/// <summary>
		/// Constructor for serializing.
		/// </summary>
		protected QuadShape(IReader inReader)
			: base(inReader)
		{
			// Fields are read in the same order WriteRaw writes them: QuadFrame, then LengthX,
			// then LengthY.
			inReader.ReadByReference<FrameRef>("QuadFrame", this, delegate(FrameRef r) { this.quadFrame = r; }, PropertyModifications.Standard);
			this.lengthX = inReader.ReadDouble("LengthX");
			this.lengthY = inReader.ReadDouble("LengthY");
		}

		/// <summary>
		/// Constructor allowing the cloning of the given object, initializes all fields to their
		/// corresponding value in the given object.
		/// </summary>
		public QuadShape(QuadShape inQuadShape)
			: this(inQuadShape, null)
		{
		}

		/// <summary>
		/// Constructor allowing the copy of the given object, using the given infos, initializes all fields to their
		/// corresponding value in the given object.
		/// </summary>
		public QuadShape(QuadShape inQuadShape, CopyingInfos inInfos)
			: base(inQuadShape, inInfos)
		{
			if (inInfos != null)
			{
				// When copying infos are given, the frame is copied through them so shared frames
				// map to one copy. A null frame stays null.
				this.quadFrame = inQuadShape.quadFrame != null ? inInfos.Copy(inQuadShape.quadFrame) : inQuadShape.quadFrame;
			}
			else
			{
				// A plain clone shares the same FrameRef instance with the source.
				this.quadFrame = inQuadShape.quadFrame;
			}
			this.lengthX = inQuadShape.lengthX;
			this.lengthY = inQuadShape.lengthY;
		}

		#endregion

		#region IExactShape Members

		/// <summary>
		/// Computes and returns the exact box of the object.
		/// </summary>
		public override Range3D ComputeBox()
		{
			// The box encloses the four corners Po + Vx*(0 or LX) + Vy*(0 or LY). For example,
			// axis-aligned vectors with lengths 2 and 3 give a box from Po to Po+(2,3,0).
			// quadFrame must not be null.
			return new Range3D(0.0, lengthX, 0.0, lengthY, 0.0, 0.0).ToAbsolute(quadFrame.Fr);
		}

		#endregion

		#region IQuadShape Members

		/// <summary>
		/// Removes all references in the referenceables of this editable.
		/// </summary>
		/// <param name="inManageUndoRedo">Flag indicating whether this call should be undoable or not.
		/// If set to true, this action will be part of the history and can be undone/redone.
		/// (Will also trigger PropertyChanged event)
		/// Set it to false if you intend to modify this object permanently or if this change
		/// is temporary and you don't care storing a previous state of this object.</param>
		public override void Unreference(bool inManageUndoRedo)
		{
			// The frame is cleared before the base unreferences its own items, and this goes
			// through the undoable setter when inManageUndoRedo is true.
			SetQuadFrame(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// Gets an enumerable with all items referenced by this editable.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (IEditable item in base.GetReferencedItems())
			{
				yield return item;
			}

			// A null frame is skipped, so consumers never receive null items.
			if (quadFrame != null)
			{
				yield return quadFrame;
			}
		}

		/// <summary>
		/// Gets the byreference items.
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (ByReference item in base.GetByReferenceItems())
			{
				yield return item;
			}

			if (quadFrame != null)
			{
				yield return new ByReference(quadFrame, "QuadFrame", PropertyModifications.Standard);
			}
		}

		#endregion

		#region IMeshGenerator Members

		/// <summary>
		/// Creates the mesh maker.
		/// </summary>
		/// <param name="inParameters">The parameters.</param>
		/// <param name="inOwner">The owner.</param>
		public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
		{
			return new QuadMeshMaker(inParameters, inOwner, this);
		}

		#endregion

		#region IEditable Members

		/// <summary>
		/// Determines whether two object are similar.
		/// Two objects are said similar if there properties are equal, but they don't have the same references.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			QuadShape other = inOther as QuadShape;
			if (other == null)
			{
				return false;
			}
			else
			{
				// Frames are compared by similarity, not by identity, which lets copies holding
				// copied frames still count as similar.
				if (!Editable.AreSimilar(this.quadFrame, other.quadFrame))
				{
					return false;
				}

				// Lengths match within an absolute tolerance of 1e-9, so 1.0 and 1.0000000005 are
				// treated as equal.
				if (!this.lengthX.EqualsWithTol(other.lengthX, 1e-09))
				{
					return false;
				}

				if (!this.lengthY.EqualsWithTol(other.lengthY, 1e-09))
				{
					return false;
				}

				return base.IsSimilar(other);
			}
		}

		#endregion

		#region IEquatable<QuadShape> Members

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="QuadShape"/>.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="QuadShape"/>; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as QuadShape);
		}

		/// <summary>
		/// Determines whether the specified <see cref="QuadShape"/>, is equal to the current <see cref="QuadShape"/>.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="QuadShape"/> is equal to the current <see cref="QuadShape"/>; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(QuadShape other)
		{
			if (other == null)
			{
				return false;
			}
			else
			{
				// Equality compares frames with the != operator, unlike IsSimilar, so two distinct
				// but similar frames make the shapes unequal.
				if (this.quadFrame != other.quadFrame)
				{
					return false;
				}

				if (!this.lengthX.EqualsWithTol(other.lengthX, 1e-09))
				{
					return false;
				}

				if (!this.lengthY.EqualsWithTol(other.lengthY, 1e-09))
				{
					return false;
				}
				return base.Equals(other);
			}
		}

		#endregion

		#region IEqualisable Members

		/// <summary>
		/// Equalises the specified object with the current object.
		/// </summary>
		/// <param name="inOther">The object with which to equalise.</param>
		/// <returns>True if the current object was changed.</returns>
		public override bool Equalise(object inOther)
		{
			QuadShape other = inOther as QuadShape;
			if (other == null)
			{
				return false;
			}
			else
			{
				bool changed = false;

				if (this.quadFrame != other.quadFrame)
				{
					// The public setters are used here, so every change is undoable and raises
					// PropertyChanged.
					QuadFrame = other.quadFrame; changed = true;
				}

				if (!this.lengthX.EqualsWithTol(other.lengthX, 1e-09))
				{
					LengthX = other.lengthX; changed = true;
				}

				if (!this.lengthY.EqualsWithTol(other.lengthY, 1e-09))
				{
					LengthY = other.lengthY; changed = true;
				}

				// Non-short-circuit | makes sure the base equalisation always runs, even when a
				// field here has already changed.
				return changed | base.Equalise(inOther);
			}
		}

		#endregion

		#region IKnownObject Members

		/// <summary>
		/// Returns all the types known by a query on the context, DataStorage™ type serialization.
		/// Needed for client-service serialization.
		/// </summary>
		/// <returns>Known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Every type registered with the known object factory is returned, so the data
			// contract serializer can resolve any registered subtype.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Returns the unique identifier associated with the type of this object. This id is unique within an application.
		/// </summary>
		/// <returns>A unique id.</returns>
		public override Guid GetTypeIdentifier()
		{
			// This identifier maps serialized data back to this type, so changing it makes stored
			// QuadShape data unreadable.
			return TypeIdentifier;
		}

		/// <summary>
		/// Returns a delegate that allows to instanciate an object knowing its type identifier, without arguments.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return new InstanciateKnownObjectDelegate(() => new QuadShape());
		}

		/// <summary>
		/// Returns a delegate that allows to instanciate an object knowing its type identifier.
		/// Needs the reader as first argument.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => new QuadShape(reader));
		}

		/// <summary>
		/// Returns the tab of types which are inheriting the current type.
		/// </summary>
		/// <returns>All the inheriting types.</returns>
		/// <remarks>This method allows to store a list of KnownTypes objects, in ascending order.</remarks>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(QuadShape) };
		}

		#endregion

		#region IClonable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone of this instance.</returns>
		public override object Clone()
		{
			return new QuadShape(this);
		}

		#endregion

		#region ICopyable Members

		/// <summary>
		/// Copies this instance, using the given infos.
		/// </summary>
		/// <param name="inInfos">The infos.</param>
		/// <returns>A copy of this instance.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new QuadShape(this, inInfos);
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Writes the object with the given writer.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>Number of bytes written.</returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The write order must match ReadRaw and the reader constructor: base data, then
			// QuadFrame, then LengthX, then LengthY.
			long totalWritten = base.WriteRaw(inWriter);
			totalWritten += inWriter.WriteByReference("QuadFrame", this.quadFrame);
			totalWritten += inWriter.WriteDouble("LengthX", this.lengthX);
			totalWritten += inWriter.WriteDouble("LengthY", this.lengthY);
			return totalWritten;
		}

		/// <summary>
		/// Reads the object with the given reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadByReference<FrameRef>("QuadFrame", this, delegate(FrameRef r) { this.quadFrame = r; }, PropertyModifications.Standard);
			this.lengthX = inReader.ReadDouble("LengthX");
			this.lengthY = inReader.ReadDouble("LengthY");
		}

		#endregion
	}
}
