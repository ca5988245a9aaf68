using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Axes
{
	#region Class BasicAxis

	/// <summary>
	/// BasicAxis is the most basic construction axis. It just contains an GalriVo.Base.Geometry.Axis
	/// which can be modified.
	/// </summary>
	[DebuggerDisplay(nameof(BasicAxis))]
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class BasicAxis : ConstructionAxis, IEquatable<BasicAxis>
	{
		#region Fields

		/// <summary>
		/// Type identifier stored with persisted objects; it must not change, or saved basic axes
		/// cannot be read back.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("2330A4F6-8C9E-462E-ADBC-081D28CAA3E2");

		#endregion

		#region Private Fields

		private GalriVo.Base.Geometry.Axis axis;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the axis.
		/// </summary>
		///
		/// <value>
		/// The axis.
		/// </value>
		[AxisParameterType(Name = nameof(Resources.BasicAxisRef_Axis), ResourceType = typeof(Resources))]
		[DataMember]
		public GalriVo.Base.Geometry.Axis Axis
		{
			get { return axis; }
			// Setting the property always goes through the undo-managed path; use SetAxisRaw to
			// bypass undo and notification.
			set { SetAxis(value, true); }
		}

		#endregion

		#region Public Methods

		public void SetAxis(GalriVo.Base.Geometry.Axis inValue, bool inManageUndoRedo)
		{
			// SetValue receives the old and new values, and the lambda both stores the axis and
			// raises a document-level change, so listeners and undo see one edit.
			this.SetValue(axis, inValue, value => { axis = value; OnPropertyChanged(nameof(Axis), PropertyModifications.Document); }, nameof(Axis), inManageUndoRedo);
		}

		public void SetAxisRaw(GalriVo.Base.Geometry.Axis inValue)
		{
			// Stores the value with no undo entry and no property change, so views are not
			// refreshed by this call.
			axis = inValue;
		}

		#endregion

		#region Constructors

		public BasicAxis()
		{
			// With no argument the axis defaults to Z.
			axis = GalriVo.Base.Geometry.Axis.OZ;
		}

		public BasicAxis(GalriVo.Base.Geometry.Axis inAxis)
		{
			axis = inAxis;
		}

		#endregion

		#region Protected Constructors

		protected BasicAxis([NotNull] IReader inReader)
			: base(inReader)
		{
			// The key name must match the one WriteRaw uses, or the axis is lost on reload.
			axis = inReader.ReadReadableStruct<GalriVo.Base.Geometry.Axis>(nameof(Axis));
		}

		#endregion

		#region Constructors

		public BasicAxis(BasicAxis inBasicAxisProvider)
			: this(inBasicAxisProvider, null)
		{
		}

		public BasicAxis([NotNull] BasicAxis inBasicAxisProvider, CopyingInfos inInfos)
			: base(inBasicAxisProvider, inInfos)
		{
			// Copies the axis value from the source; the base constructor handles the shared
			// construction axis state using inInfos.
			axis = inBasicAxisProvider.Axis;
		}

		public BasicAxis([NotNull] IDocument inDocument, BasicAxisMacroAction inMacroAction)
			: base(inDocument, inMacroAction)
		{
			// Rebuilds the axis from a macro action, the counterpart of GetMacroAction.
			axis = inMacroAction.Axis;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Updates the geometry depending of the properties of this instance.
		/// </summary>
		protected override BoundedAxis? MakeGeometry()
		{
			// A new bounded axis from the current value with the fixed range 0.0 to 0.5, the same
			// extent the absolute axes use.
			return new BoundedAxis(axis, new Range1D(0.0, 0.5));
		}

		#endregion

		#region Public Methods

		public override bool Equals(object obj)
		{
			return Equals(obj as BasicAxis);
		}

		public override IMacroAction GetMacroAction()
		{
			return new BasicAxisMacroAction(this);
		}

		public override bool IsSimilar(object inOther)
		{
			BasicAxis other = inOther as BasicAxis;
			if (other == null)
				return false;

			// The axis value is compared first, so differing axes short-circuit before the base
			// comparison.
			if (!axis.Equals(other.axis))
				return false;

			return base.IsSimilar(other) ;
		}

		#endregion

		#region IEquatable<BasicAxis> Members

		public bool Equals(BasicAxis other)
		{
			if (other == null)
				return false;

			if (!axis.Equals(other.axis))
				return false;

			return base.Equals(other);
		}

		#endregion

		#region IEqualisable Members

		public override bool Equalise(object inOther)
		{
			BasicAxis other = inOther as BasicAxis;
			if (other == null)
				return false;

			// Assigning through the Axis property records undo and raises change notification for
			// the equalised value.
			bool ret = false;

			if (!axis.Equals(other.axis))
			{
				Axis = other.axis;
				ret = true;
			}

			// Non-short-circuit "|" so base.Equalise always runs even when the axis already
			// changed; the result is true if either part changed.
			return ret | base.Equalise(inOther) ;
		}

		#endregion

		#region Information Methods

		/// <summary>
		/// Gets the current instance's localized name.
		/// </summary>
		///
		/// <returns>
		/// The current instance's localized name.
		/// </returns>
		public static string LocalizedClassName
		{
			get { return Resources.BasicAxis_BasicAxis; }
		}

		/// <summary>
		/// Gets the current instance's localized name.
		/// </summary>
		///
		/// <returns>
		/// The current instance's localized name.
		/// </returns>
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}

		#endregion

		#region IKnownObject

		/// <summary>
		/// Returns every type known by the application's known object factory, used as known types for the
		/// data contract serialization.
		/// </summary>
		///
		/// <returns>
		/// The known types.
		/// </returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Returns the identifier corresponding to this instance's type. This identifier uniquely represents
		/// the type.
		/// This identifier must not be changed after the project for this class is started.
		/// </summary>
		///
		/// <returns>
		/// The unique identifier associated to this type.
		/// </returns>
		public override Guid GetTypeIdentifier()
		{
			// this identifier must not be changed after the project for this class is started
			return TypeIdentifier;
		}

		/// <summary>
		/// Returns a function that will instantiate this instance's type.
		/// </summary>
		///
		/// <returns>A function that will instantiate this instance's type.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => { return new BasicAxis(); };
		}

		/// <summary>
		/// Returns a function that will instantiate this instance's type using a reader to serialize.
		/// </summary>
		///
		/// <returns>A function that will instantiate this instance's type using a reader to serialize.</returns>
		public override InstanciateWithReaderKnownObjectDelegate
		GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => { return new BasicAxis(reader); };
		}

		/// <summary>
		/// Returns the types of any object, which has to be known or defined during XML serialization or
		/// XML deserialization of this instance.
		/// </summary>
		///
		/// <returns>
		/// A list of Types which has to be defined for XML serialization or XML deserialization.
		/// </returns>
		public override Type[] GetKnownTypes()
		{
			// Only this type is listed; derived types must add their own.
			return new[] { typeof(BasicAxis) };
		}

		#endregion

		#region IFactory<IClone> Members

		/// <summary>
		/// Clones this instance exactly.
		/// </summary>
		///
		/// <returns>
		/// Returns the cloned BasicAxis.
		/// </returns>
		public override object Clone()
		{
			return new BasicAxis(this);
		}

		/// <summary>
		/// Copy this instance.
		/// </summary>
		///
		/// <param name="inInfos">
		/// The infos which can be used to control the copying.
		/// </param>
		///
		/// <returns>
		/// Returns a copy of the BasicAxis.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new BasicAxis(this, inInfos);
		}

		#endregion

		#region IReplaceable Members

		/// <summary>
		/// Replaces values of the instance if the unique identifier of the instance is identical between the
		/// current instance and the new instance.
		/// </summary>
		///
		/// <param name="inOther">
		/// The BasicAxis from which the current BasicAxis should take values.
		/// </param>
		/// <param name="inInfos">
		/// [in,out] The infos which can be used to control the replacement such as propagating dependency or
		/// not.
		/// </param>
		///
		/// <returns>
		/// True if replacement was performed, false if not.
		/// </returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			BasicAxis other = inOther as BasicAxis;
			if (other == null)
				return false;

			return base.Replace(other, inInfos);
		}

		#endregion

		#region IWritable Methods

		protected override long WriteRaw(IWriter inWriter)
		{
			long ret = base.WriteRaw(inWriter);

			// The base part is written first, then the axis under the key "Axis"; ReadRaw and the
			// reader constructor must read in the same order and with the same key.
			ret += inWriter.WriteWritableStruct(nameof(Axis), ref axis);

			// Returns the total written by the base and by this field together.
			return ret;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			axis = inReader.ReadReadableStruct<GalriVo.Base.Geometry.Axis>(nameof(Axis));
		}

		#endregion
	}

	#endregion
}
