using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Axes
{
	/// <summary>
	/// An axis given by 2 planes.
	/// </summary>
	[DataContract]
	[KnownType( "GetKnownType" )]
	[DebuggerDisplay( "AxisBy2Planes" )]
	public class AxisBy2Planes : ConstructionAxis, IEquatable<AxisBy2Planes>
	{
		/// <summary>
		/// Persisted type identity; changing it breaks loading of saved AxisBy2Planes objects.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("BCBFEE52-67F5-4C4D-BBAC-093CC2B09918");
		/// <summary>
		/// Any change to a plane is reported as a geometry change, so dependents rebuild the axis.
		/// </summary>
		private const PropertyModifications FirstPlanePM = PropertyModifications.Geometry;
		private const PropertyModifications SecondPlanePM = PropertyModifications.Geometry;
		private IPlaneProviderReference firstPlane;
		private IPlaneProviderReference secondPlane;
		private ProvidedPlaneType firstPlaneType;
		private ProvidedPlaneType secondPlaneType;

		#region Public Interface

		#region Properties

		/// <summary>
		/// Gets or sets the first plane.
		/// </summary>
		/// <value>The first plane.</value>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPlaneProviderReference FirstPlane
		{
			// The property setter always records undo/redo; use SetFirstPlane with false inside an
			// operation that manages undo itself.
			set
			{
				this.SetFirstPlane( value,
					true );
			}
			get { return this.firstPlane; }
		}

		/// <summary>
		/// Sets the first plane.
		/// </summary>
		/// <param name="inValue">The first plane.</param>
		/// <param name="inManageUndoRedo">Is the method taking care of undo/redo management.</param>
		public void SetFirstPlane( IPlaneProviderReference inValue,
			Boolean inManageUndoRedo )
		{
			// SetReference receives the old and new reference and applies the change only through
			// the callback, which also raises the property change event.
			this.SetReference( this.firstPlane,
				inValue,
				v =>
				{
					this.firstPlane = v;
					OnPropertyChanged( "FirstPlane",
						FirstPlanePM );
				},
				"FirstPlane",
				FirstPlanePM,
				inManageUndoRedo );
		}

		/// <summary>
		/// Sets the first plane.
		/// </summary>
		/// <param name="inValue">The first plane.</param>
		public void SetFirstPlaneRaw( IPlaneProviderReference inValue )
		{
			// Raw setter bypasses undo/redo, change notification and reference bookkeeping; it is
			// meant for loading and internal setup only.
			this.firstPlane = inValue;
		}

		/// <summary>
		/// Gets or sets the second plane.
		/// </summary>
		/// <value>The second plane.</value>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPlaneProviderReference SecondPlane
		{
			set
			{
				this.SetSecondPlane( value,
					true );
			}
			get { return this.secondPlane; }
		}

		/// <summary>
		/// Sets the second plane.
		/// </summary>
		/// <param name="inValue">The second plane.</param>
		/// <param name="inManageUndoRedo">Is the method taking care of undo/redo management.</param>
		public void SetSecondPlane( IPlaneProviderReference inValue,
			Boolean inManageUndoRedo )
		{
			this.SetReference( this.secondPlane,
				inValue,
				v =>
				{
					this.secondPlane = v;
					OnPropertyChanged( "SecondPlane",
						SecondPlanePM );
				},
				"SecondPlane",
				SecondPlanePM,
				inManageUndoRedo );
		}

		/// <summary>
		/// Sets the second plane.
		/// </summary>
		/// <param name="inValue">The second plane.</param>
		public void SetSecondPlaneRaw( IPlaneProviderReference inValue )
		{
			// Raw setter that bypasses undo/redo and change notification, like SetFirstPlaneRaw.
			this.secondPlane = inValue;
		}

		/// <summary>
		/// Gets or sets the first plane's type.
		/// </summary>
		/// <value>The first plane's type.</value>
		public ProvidedPlaneType FirstPlaneType
		{
			set { this.SetFirstPlaneType( value,
				true ); }
			get { return this.firstPlaneType; }
		}

		/// <summary>
		/// Sets the first plane's type.
		/// </summary>
		/// <param name="inValue">The first plane</param>
		/// <param name="inManageUndoRedo">Is the method taking care of undo/redo management.</param>
		public void SetFirstPlaneType( ProvidedPlaneType inValue,
			Boolean inManageUndoRedo )
		{
			// The plane type changes which plane the provider returns, so its notification also
			// uses the geometry modification flag.
			this.SetValue( this.firstPlaneType,
				inValue,
				v =>
				{
					this.firstPlaneType = v;
					OnPropertyChanged( "FirstPlaneType",
						FirstPlanePM );
				},
				"FirstPlaneType",
				inManageUndoRedo );
		}

		/// <summary>
		/// Gets or sets the second plane's type.
		/// </summary>
		/// <value>The second plane's type.</value>
		public ProvidedPlaneType SecondPlaneType
		{
			set
			{
				this.SetSecondPlaneType( value,
					true );
			}
			get { return this.secondPlaneType; }
		}

		/// <summary>
		/// Sets the second plane's type.
		/// </summary>
		/// <param name="inValue">The second plane</param>
		public void SetSecondPlaneType( ProvidedPlaneType inValue,
			Boolean inManageUndoRedo )
		{
			this.SetValue( this.secondPlaneType,
				inValue,
				v =>
				{
					this.secondPlaneType = v;
					OnPropertyChanged( "SecondPlaneType",
						SecondPlanePM );
				},
				"SecondPlaneType",
				inManageUndoRedo );
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisBy2Planes"/> class.
		/// </summary>
		public AxisBy2Planes()
			: base()
		{
			// An axis with no planes is valid; MakeGeometry yields null until both planes are set.
			this.firstPlane = null;
			this.secondPlane = null;
			this.firstPlaneType = ProvidedPlaneType.Unknown;
			this.secondPlaneType = ProvidedPlaneType.Unknown;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AxisBy2Planes"/> class from the serialization.
		/// </summary>
		/// <param name="inReader">The <see cref="IReader"/>.</param>
		protected AxisBy2Planes( IReader inReader )
			: base( inReader )
		{
			// The read order FirstPlane, FirstPlaneType, SecondPlane, SecondPlaneType must match
			// WriteRaw exactly.
			this.firstPlane = inReader.ReadReference<IPlaneProviderReference>( "FirstPlane",
				this,
				FirstPlanePM );
			// Plane types are stored as one byte, so enum values above 255 would not round-trip.
			this.firstPlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte( "FirstPlaneType" );
			this.secondPlane = inReader.ReadReference<IPlaneProviderReference>( "SecondPlane",
				this,
				SecondPlanePM );
			this.secondPlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte( "SecondPlaneType" );
		}

		/// <summary>
		/// Initializes a new instance of a new <see cref="AxisBy2Planes"/> from the given <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <param name="inBasicAxisProvider">The basic axis provider.</param>
		public AxisBy2Planes( AxisBy2Planes inBasicAxisProvider )
			: this( inBasicAxisProvider,
				null )
		{
		}

		/// <summary>
		/// Initializes a new instance of a new <see cref="AxisBy2Planes"/> from the given <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <param name="inAxisBy2Planes">The basic axis provider.</param>
		/// <param name="inInfos">The <see cref="CopyingInfos"/>.</param>
		public AxisBy2Planes(
			AxisBy2Planes inAxisBy2Planes,
			CopyingInfos inInfos )
			: base( inAxisBy2Planes,
				inInfos )
		{
			// With copying infos, references are copied through Copy so they can be remapped to
			// the copied items; without them each reference is cloned and rebound to this axis.
			if( inInfos != null )
			{
				this.firstPlane = (IPlaneProviderReference) inAxisBy2Planes.firstPlane
					?.Copy( inInfos );
				this.secondPlane = (IPlaneProviderReference) inAxisBy2Planes.secondPlane
					?.Copy( inInfos );
			}
			else
			{
				this.firstPlane = inAxisBy2Planes.firstPlane != null
					? (IPlaneProviderReference) inAxisBy2Planes.firstPlane.Clone( this )
					: null;
				this.secondPlane = inAxisBy2Planes.secondPlane != null
					? (IPlaneProviderReference) inAxisBy2Planes.secondPlane.Clone( this )
					: null;
			}
			this.firstPlaneType = inAxisBy2Planes.firstPlaneType;
			this.secondPlaneType = inAxisBy2Planes.secondPlaneType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisBy2Planes"/> class.
		/// </summary>
		/// <param name="inDocument">The parent document.</param>
		/// <param name="inMacroAction">The <see cref="IMacroAction"/> to use to construct this <see cref="EditableElement"/>.</param>
		public AxisBy2Planes(
			IDocument inDocument,
			AxisBy2PlanesMacroAction inMacroAction )
			: base( inDocument,
				inMacroAction )
		{
			// A missing or unresolvable identifier leaves that plane null rather than throwing, so
			// the axis can still be created with no geometry.
			if( inMacroAction.FirstPlaneIdentifier != null
				&& inMacroAction.FirstPlaneIdentifier.TryCreateReference( inDocument,
					out IPlaneProviderReference firstPlane ) )
			{
				this.firstPlane = firstPlane;
			}
			else
			{
				this.firstPlane = null;
			}
			if( inMacroAction.SecondPlaneIdentifier != null
				&& inMacroAction.SecondPlaneIdentifier.TryCreateReference( inDocument,
					out IPlaneProviderReference secondPlane ) )
			{
				this.secondPlane = secondPlane;
			}
			else
			{
				this.secondPlane = null;
			}
			// Plane types are taken over even when the plane reference could not be resolved.
			this.firstPlaneType = inMacroAction.FirstPlaneType;
			this.secondPlaneType = inMacroAction.SecondPlaneType;
		}
		#endregion
		#region Protected Interface

		// From ConstructionAxis.
		/// <summary>
		/// Makes the geometry.
		/// </summary>
		/// <returns>The geometry.</returns>
		protected override BoundedAxis? MakeGeometry()
		{
			// Without both planes there is no intersection, so the axis has no geometry.
			if( this.firstPlane == null || this.secondPlane == null )
			{
				return null;
			}
			// Planes are resolved in absolute coordinates for their selected type, so both lie in
			// the same frame before intersecting.
			BoundedPlane actualPlane1 = this.firstPlane.GetAbsoluteBoundedPlane( this.firstPlaneType );
			BoundedPlane actualPlane2 = this.secondPlane.GetAbsoluteBoundedPlane( this.secondPlaneType );
			BoundedAxis axis;

			// Parallel or non-intersecting planes give no axis, and null is returned instead of a
			// degenerate one.
			if( !actualPlane1.SearchIntersection(
				actualPlane2,
				out axis ) )
			{
				return null;
			}
			return axis;
		}

		// From ReferenceableEditable.
		/// <summary>
		/// Returns all the items referenced by the current <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <returns>All the items referenced by the current <see cref="AxisBy2Planes"/>.</returns>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Base references come first, then those of each plane; null planes are skipped.
			foreach( IEditable referenced in base.GetReferencedItems() )
			{
				yield return referenced;
			}
			if( this.firstPlane != null )
			{
				foreach( IEditable  editable in this.firstPlane.ReferencedItems )
				{
					yield return editable;
				}
			}
			if( this.secondPlane != null )
			{
				foreach( IEditable editable in this.secondPlane.ReferencedItems )
				{
					yield return editable;
				}
			}
		}

		// From ReferenceableEditable.
		/// <summary>
		/// Returns all the items by reference referenced by the current <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <returns>All the items by reference referenced by the current <see cref="AxisBy2Planes"/>.</returns>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach( ByReference byReference in base.GetByReferenceItems() )
			{
				yield return byReference;
			}
			if( this.firstPlane != null )
			{
				foreach( IEditable  editable in this.firstPlane.ReferencedItems )
				{
					// Each back reference carries the property name and modification flag that
					// NotifyReferenceableChanged relies on through IsProperty.
					yield return new ByReference( editable, "FirstPlane", FirstPlanePM );
				}
			}
			if( this.secondPlane != null )
			{
				foreach( IEditable editable in this.secondPlane.ReferencedItems )
				{
					yield return new ByReference( editable, "SecondPlane", SecondPlanePM );
				}
			}
		}
		#endregion
		#region Public Interface of ISpaceReferenceable

		// From IReferenceable.
		/// <summary>
		/// Removes all the references held by current <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <param name="inManageUndoRedo">Is the method taking care of undo/redo management.</param>
		public override void Unreference( bool inManageUndoRedo )
		{
			// Both planes are cleared through the undo-aware setters, so undoing Unreference
			// restores them.
			this.SetFirstPlane( null,
				inManageUndoRedo );
			this.SetSecondPlane( null,
				inManageUndoRedo );
			base.Unreference( inManageUndoRedo );
		}
		#endregion
		#region Public Interface of IEditable

		// From IEditable.
		/// <summary>
		/// Reacts to a referenceable changed event.
		/// </summary>
		/// <param name="inDeepPropertyChange">The deep property change.</param>
		/// <param name="inModifications">The <see cref="PropertyModifications"/>.</param>
		/// <param name="inBackReference">The <see cref="BackReference"/>.</param>
		/// <returns>The <see cref="PropertyModifications"/>.</returns>
		public override PropertyModifications NotifyReferenceableChanged(
			DeepPropertyChange inDeepPropertyChange,
			PropertyModifications inModifications,
			BackReference inBackReference )
		{
			// A reference change on either plane is passed on as a reference change only, and the
			// base handler is not consulted.
			if( inModifications.Contains( PropertyModifications.Reference )
				&& inBackReference.IsProperty( "FirstPlane" ) )
			{
				return PropertyModifications.Reference;
			}
			if( inModifications.Contains( PropertyModifications.Reference )
				&& inBackReference.IsProperty( "SecondPlane" ) )
			{
				return PropertyModifications.Reference;
			}
			return base.NotifyReferenceableChanged( inDeepPropertyChange,
				inModifications,
				inBackReference );
		}
		#endregion

		#region Public Interface of Object

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise false.</returns>
		public override bool Equals( object obj )
		{
			return this.Equals( obj as AxisBy2Planes );
		}
		#endregion
		#region Public Interface of IMacroActionOwner

		// From IMacroActionOwner.
		/// <summary>
		/// Gets the <see cref="IMacroAction"/>.
		/// </summary>
		/// <returns>The <see cref="IMacroAction"/>.</returns>
		public override IMacroAction GetMacroAction()
		{
			return new AxisBy2PlanesMacroAction( this );
		}
		#endregion
		#region Public Interface of ISimilar

		// From ISimilar.
		/// <summary>
		/// Determines whether two objects are similar.
		/// </summary>
		/// <param name="inOther">The object to compare with the current object.</param>
		/// <returns>true if the specified object is similar to the current object; otherwise, false.</returns>
		public override bool IsSimilar( object inOther )
		{
			// Similarity compares only the plane references; plane types are not part of it.
			AxisBy2Planes other = inOther as AxisBy2Planes;

			if( other == null )
			{
				return false;
			}
			if( !Editable.AreSimilar( this.firstPlane,
				other.firstPlane ) )
			{
				return false;
			}
			if( !Editable.AreSimilar( this.secondPlane,
				other.secondPlane ) )
			{
				return false;
			}
			return base.IsSimilar( other );
		}
		#endregion
		#region Public Interface of IEquatable<AxisBy2Planes>

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise false.</returns>
		public bool Equals( AxisBy2Planes other )
		{
			if( other == null )
			{
				return false;
			}
			// The static object.Equals is used so that two null references compare equal.
			if( !Equals( firstPlane,
				other.firstPlane ) )
			{
				return false;
			}
			if( !Equals( secondPlane,
				other.secondPlane ) )
			{
				return false;
			}
			if( this.firstPlaneType != other.firstPlaneType )
			{
				return false;
			}
			if( this.secondPlaneType != other.secondPlaneType )
			{
				return false;
			}
			// Equals is overridden without GetHashCode in this class, so hashing follows the base
			// class.
			return base.Equals( other );
		}
		#endregion
		#region Public Interface of IEqualisable

		// From IEqualisable
		/// <summary>
		/// Equalises the specified object.
		/// </summary>
		/// <param name="inOther">The object to equalise with the current object.</param>
		/// <returns><span class="keyword">true</span> if the specified object modification the current object; otherwise, <span class="keyword">false</span>.</returns>
		public override bool Equalise( object inOther )
		{
			// Each differing member is set through its public property, so every change is
			// recorded for undo/redo.
			AxisBy2Planes other = inOther as AxisBy2Planes;

			if( other == null )
			{
				return false;
			}
			bool changed = false;

			if( !Equals( firstPlane,
				other.firstPlane ) )
			{
				this.FirstPlane = other.firstPlane;
				changed = true;
			}
			if( !Equals( secondPlane,
				other.secondPlane ) )
			{
				this.SecondPlane = other.secondPlane;
				changed = true;
			}
			if( this.firstPlaneType != other.firstPlaneType )
			{
				this.FirstPlaneType = other.firstPlaneType;
				changed = true;
			}
			if( this.secondPlaneType != other.secondPlaneType )
			{
				this.SecondPlaneType = other.secondPlaneType;
				changed = true;
			}

			// The non-short-circuit | ensures base.Equalise always runs, even when this level
			// already changed something.
			return changed | base.Equalise( inOther );
		}
		#endregion

		#region Public Interface to override
		// From IDisplayable.
		/// <summary>
		/// Gets the localized class name.
		/// </summary>
		/// <value>The localized class name.</value>
		public static String LocalizedClassName
		{
			get
			{
				// The display name comes from localized resources, not the type name.
				return Properties.Resources.AxisBy2Planes_AxisBy2Planes;
			}
		}

		// From IDisplayable.
		/// <summary>
		/// Gets the localized name.
		/// </summary>
		/// <returns>The localized name.</returns>
		protected override String GetLocalizedName()
		{
			return LocalizedClassName;
		}
		#endregion
		#region Private Class Methods

		/// <summary>
		/// Preserve keeps this method, which is found only by name through the KnownType attribute.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion
		#region Public Interface to implement

		// From IIdentifiable.
		/// <summary>
		/// Gets the type identifier of <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <returns>The <see cref="Guid"/> of <see cref="AxisBy2Planes"/>.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		// From IKnownObject.
		/// <summary>
		/// Gets the delegate to instantiate an empty <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new AxisBy2Planes();
		}

		// From IKnownObject.
		/// <summary>
		/// Gets the delegate to instanciate a <see cref="AxisBy2Planes"/> from a <see cref="IReader"/>.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new AxisBy2Planes( reader );
		}

		// From IKnownObject.
		/// <summary>
		/// Gets the list of known types.
		/// </summary>
		/// <returns>The known type list.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof( AxisBy2Planes ),
			};
		}
		#endregion
		#region Public Interface of ICloneable

		// From ICloneable.
		/// <summary>
		/// Clones the current <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return new AxisBy2Planes( this );
		}
		#endregion
		#region Public Interface of ICopyable;

		// From ICopyable
		/// <summary>
		/// Copies the current <see cref="AxisBy2Planes"/>.
		/// </summary>
		/// <param name="inInfos">The <see cref="CopyingInfos"/>.</param>
		/// <returns>The copy.</returns>
		public override object Copy( CopyingInfos inInfos )
		{
			return new AxisBy2Planes( this,
				inInfos );
		}
		#endregion
		#region Public Interface of IReplaceable

		// From IReplaceable.
		/// <summary>
		/// Replaces the current element's referenced items.
		/// </summary>
		/// <param name="inInfos">The <see cref="ReplacingInfos"/>.</param>
		public override bool Replace( object inOther,
			ReplacingInfos inInfos )
		{
			AxisBy2Planes other = inOther as AxisBy2Planes;

			if( other == null )
			{
				return false;
			}
			bool replace = false;

			// A null plane skips replacement, so a plane that is not set is never filled from the
			// other axis here.
			if( this.firstPlane != null )
			{
				// Replacement is delegated to the reference itself, which must implement
				// IReplaceable or the cast throws.
				replace |= firstPlane.Replace( other.firstPlane,
					inInfos );
			}
			if( this.secondPlane != null )
			{
				replace |= secondPlane.Replace( other.secondPlane,
					inInfos );
			}
			// The non-short-circuit | makes the base replacement always run.
			return replace | base.Replace( other,
				inInfos );
		}
		#endregion
		#region Protected Interface

		// From ReferenceableEditable.
		/// <summary>
		/// Writes the <see cref="AxisBy2Planes"/>'s data in an <see cref="IWriter"/>.
		/// </summary>
		/// <param name="inWriter">The <see cref="IWriter"/> where to write the object's data.</param>
		protected override long WriteRaw( IWriter inWriter )
		{
			// Base data goes first; ReadRaw and the reader constructor depend on this field order.
			long length = base.WriteRaw( inWriter );

			length += inWriter.WriteReference( "FirstPlane",
				this.firstPlane );
			// The enum is narrowed to a byte, the form read back by ReadEnumAsByte.
			length += inWriter.WriteEnumAsByte<ProvidedPlaneType>( "FirstPlaneType",
				(Byte) this.firstPlaneType );
			length += inWriter.WriteReference( "SecondPlane",
				this.secondPlane );
			length += inWriter.WriteEnumAsByte<ProvidedPlaneType>( "SecondPlaneType",
				(Byte) this.secondPlaneType );

			return length;
		}

		// From SpaceReferenceableEditable.
		/// <summary>
		/// Reads the <see cref="AxisBy2Planes"/>'s data from an <see cref="IReader"/>.
		/// </summary>
		/// <param name="inReader">The <see cref="IReader"/> from which to read the object's data.</param>
		protected override void ReadRaw( IReader inReader )
		{
			// The read order must stay identical to WriteRaw and to the reader constructor.
			base.ReadRaw( inReader );

			this.firstPlane = inReader.ReadReference<IPlaneProviderReference>( "FirstPlane",
				this,
				FirstPlanePM );
			this.firstPlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte( "FirstPlaneType" );
			this.secondPlane = inReader.ReadReference<IPlaneProviderReference>( "SecondPlane",
				this,
				SecondPlanePM );
			this.secondPlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte( "SecondPlaneType" );
		}
		#endregion
	}
}
