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
	#region Class AbsoluteXAxis

	/// <summary>
	/// AbsoluteXAxis represents a X axis with origin at absolute zero.
	/// </summary>
	[DebuggerDisplay(nameof(AbsoluteXAxis))]
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public sealed class AbsoluteXAxis : ConstructionAxis, IEquatable<AbsoluteXAxis>
	{
		#region Fields

		/// <summary>
		/// Fixed instance identifier passed to the base constructor, so every AbsoluteXAxis shares
		/// it; a saved X reference axis is matched by this value, so changing it would orphan axes
		/// already stored in documents.
		/// </summary>
		public static readonly Guid AbsoluteXAxisIdentifier = new Guid("D11F08C3-58F3-4D8C-A69B-6F0BFA796687");

		/// <summary>
		/// Shared geometry for every instance: the X axis bounded to the range 0.0 to 0.5, the same
		/// bounds BasicAxis uses, so a clone shows at the same extent.
		/// </summary>
		private static readonly BoundedAxis OX = new BoundedAxis(GalriVo.Base.Geometry.Axis.OX, new Range1D(0.0, 0.5));

		#endregion

		#region Constructors

		/// <summary>
		/// Internal so that only this assembly and the known object factory delegate can create the
		/// reference axis.
		/// </summary>
		internal AbsoluteXAxis()
			: base(AbsoluteXAxisIdentifier)
		{
			// Starts hidden; the raw setter is used so that building the axis records no undo step
			// and raises no property change.
			SetIsVisibleRaw(false);
		}

		#endregion

		#region Protected Constructors

		/// <summary>
		/// Reader constructor used only through the delegate from
		/// GetInstanciateWithReaderKnownObjectDelegate; no field of its own is read because the
		/// geometry is fixed.
		/// </summary>
		private AbsoluteXAxis([NotNull] IReader inReader)
			: base(inReader)
		{
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Updates the geometry depending of the properties of this instance.
		/// </summary>
		protected override BoundedAxis? MakeGeometry()
		{
			// Always returns the same static bounded axis whatever the state of the instance,
			// since the reference axis has no editable properties.
			return OX;
		}

		#endregion

		#region Public Methods

		public override bool Equals(object obj)
		{
			// The "as" cast turns any object that is not an AbsoluteXAxis into null, which the
			// typed overload treats as not equal.
			return Equals(obj as AbsoluteXAxis);
		}

		/// <summary>
		/// The reference axis is read-only in the scene, so it can never be edited through the
		/// generic editing paths.
		/// </summary>
		public override bool CanEdit()
		{
			return false;
		}

		/// <summary>
		/// Never deletable, so the X reference axis stays in every scene that holds it.
		/// </summary>
		public override bool CanDelete()
		{
			return false;
		}

		/// <summary>
		/// Throws because the fixed axis cannot be rebuilt from a macro; callers must check CanEdit
		/// or the type before asking for a macro action.
		/// </summary>
		public override IMacroAction GetMacroAction()
		{
			throw new InvalidOperationException();
		}

		public override bool IsSimilar(object inOther)
		{
			// Only another AbsoluteXAxis can be similar; the base comparison then runs on the
			// shared construction axis state.
			AbsoluteXAxis other = inOther as AbsoluteXAxis;
			if (other == null)
				return false;

			return base.IsSimilar(other) ;
		}

		#endregion

		#region IEquatable<AbsoluteXAxis> Members

		public bool Equals(AbsoluteXAxis other)
		{
			// Null is never equal; otherwise equality rests entirely on the base comparison
			// because this type adds no fields.
			return!(other == null) && base.Equals(other);
		}

		#endregion

		#region IEqualisable Members

		public override bool Equalise(object inOther)
		{
			// Equalising against any other type does nothing and reports false, so no state is
			// copied from a Y, Z or basic axis.
			AbsoluteXAxis other = inOther as AbsoluteXAxis;
			if (other == null)
				return false;

			return base.Equalise(inOther) ;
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
			// Name, description, title and tree text all return this one localized string, so they
			// change together.
			get { return Resources.AbsoluteXAxis; }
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

		/// <summary>
		/// Gets the detailed description identifying the current instance.
		/// </summary>
		///
		/// <returns>
		/// The detailed description identifying the current instance.
		/// </returns>
		public override string GetDescription()
		{
			return LocalizedClassName;
		}

		/// <summary>
		/// The title of the current instance, suitable to be displayed in any title bar representing the
		/// current instance.
		/// </summary>
		///
		/// <returns>
		/// The title of the current instance.
		/// </returns>
		public override string GetTitle()
		{
			return LocalizedClassName;
		}

		/// <summary>
		/// Gets the text suitable to represent the current instance in a tree node.
		/// </summary>
		///
		/// <returns>
		/// The node text.
		/// </returns>
		public override string GetTreeText()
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
			// Resolves the full set of known types at serialization time, so the factory must be
			// populated before any data contract serializer touches this type.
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
		/// Type identifier stored with persisted objects; it must stay unique among known types and
		/// must not change, or saved files cannot be read back.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("99BA98F6-65F7-4EBC-837C-4D000966A7C8");

		/// <summary>
		/// Returns a function that will instantiate this instance's type.
		/// </summary>
		///
		/// <returns>A function that will instantiate this instance's type.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Parameterless factory used by the known object factory; it goes through the internal
			// constructor, so the new instance starts hidden.
			return () => { return new AbsoluteXAxis(); };
		}

		/// <summary>
		/// Returns a function that will instantiate this instance's type using a reader to serialize.
		/// </summary>
		///
		/// <returns>A function that will instantiate this instance's type using a reader to serialize.</returns>
		public override InstanciateWithReaderKnownObjectDelegate
		GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => { return new AbsoluteXAxis(reader); };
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
			return new[] { typeof(AbsoluteXAxis) };
		}

		#endregion

		#region IFactory<IClone> Members

		/// <summary>
		/// Clones this instance as an editable BasicAxis along the X axis.
		/// </summary>
		///
		/// <returns>
		/// Returns a BasicAxis along the X axis.
		/// </returns>
		public override object Clone()
		{
			// A clone is an editable BasicAxis along X rather than another reference axis, so
			// copying never adds a second fixed, undeletable axis.
			return new BasicAxis(GalriVo.Base.Geometry.Axis.OX);
		}

		/// <summary>
		/// Copies this instance as an editable BasicAxis along the X axis.
		/// </summary>
		///
		/// <param name="inInfos">
		/// The infos which can be used to control the copying.
		/// </param>
		///
		/// <returns>
		/// Returns a BasicAxis along the X axis.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			// Copying ignores inInfos and, like Clone, returns a fresh editable BasicAxis along X.
			return new BasicAxis(GalriVo.Base.Geometry.Axis.OX);
		}

		#endregion

		#region IReplaceable Members

		/// <summary>
		/// Replaces values of the instance if the unique identifier of the instance is identical between the
		/// current instance and the new instance.
		/// </summary>
		///
		/// <param name="inOther">
		/// The AbsoluteXAxis from which the current AbsoluteXAxis should take values.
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
			AbsoluteXAxis other = inOther as AbsoluteXAxis;
			if (other == null)
				return false;

			// Replacement goes to the base only when the other object is also an AbsoluteXAxis;
			// any other type returns false and changes nothing.
			return base.Replace(other, inInfos);
		}

		#endregion
	}

	#endregion
}
