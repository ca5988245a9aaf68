/*
 * Links one piece of a composite curve to a parent curve, with a flag for whether the piece runs
 * the parent's way and a transition code. Geometry is delegated to the parent curve: GetPolyline
 * reverses the parent's polyline when the flag is false, and ComputeBox passes straight through.
 * Each property has a setter that raises a change notification and a Raw setter that writes the
 * field directly. The parent curve is held as a reference, serialised as an address or id, and the
 * three values are written and read in the order transition, parent curve, sense flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Edges;

namespace GalriVo.Geometry.Curves
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class CompositeCurveSegment : Referenceable, IEdgeCurveProvider, IEquatable<CompositeCurveSegment>
	{
		#region Constant(s)

		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier to recognise this type among the known
		/// object types.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("AD37EB1C-9FBE-4435-A333-3EFD97CC2162");

		/// <summary>
		/// Written as its byte value, so these numbers must stay fixed for stored data to read back
		/// as the same codes.
		/// </summary>
		[DataContract]
		public enum TransitionCode : byte
		{
			[EnumMember]
			Discontinuous = 0,
			[EnumMember]
			Continuous = 1,
			[EnumMember]
			ContSameGradient = 2,
			[EnumMember]
			ContSameGradientSameCurvature = 3,
		}

		/// <summary>
		/// Modification kinds sent with each property's change notification.
		/// </summary>
		private const PropertyModifications TransitionPM = PropertyModifications.OtherBase;
		private const PropertyModifications ParentCurvePM = PropertyModifications.OtherBase;
		private const PropertyModifications SameSensPM = PropertyModifications.OtherBase;

		#endregion
		#region Field(s)

		private CompositeCurveSegment.TransitionCode transition;
		/// <summary>
		/// GetPolyline, ComputeBox and CopyAbsolute dereference this without a null check, so those
		/// calls need a parent curve.
		/// </summary>
		private Curve parentCurve;
		/// <summary>
		/// True means the segment runs from the parent's Ts to Te, false from Te to Ts, as
		/// CompositeCurve maps its parameters.
		/// </summary>
		private bool sameSens;

		#endregion
		#region Propertie(s)

		/// <summary>
		/// With EmitDefaultValue false the data contract skips the value when it is the enum's
		/// zero, Discontinuous, not the declared default Continuous.
		/// </summary>
		[EnumByteParameterTypeAttribute(
			Name = "CompositeCurveSegment_Transition", 
			ResourceType = typeof(Resources), 
			EnumType = typeof(TransitionCode))]
		[DataMember(EmitDefaultValue=false)]
		[DefaultValue(TransitionCode.Continuous)]
		public TransitionCode Transition
		{
			get { return transition; }
			set { this.SetTransition(value, true); }
		}
		/// <summary>
		/// Goes through SetValue with the old and new values; the delegate stores the value and
		/// raises the "Transition" change.
		/// </summary>
		public void SetTransition(TransitionCode inValue, bool inManageUndoRedo)
			{ SetValue(transition, inValue, delegate(TransitionCode v) { this.transition = v;  this.OnPropertyChanged("Transition", TransitionPM); }, "Transition", inManageUndoRedo); }
		public void SetTransitionRaw(TransitionCode inValue) { transition = inValue; }

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Curve ParentCurve
		{
			get { return parentCurve; }
			set { this.SetParentCurve(value, true); }
		}
		/// <summary>
		/// Uses SetAddress rather than SetValue, since the parent curve is a reference to another
		/// object, not owned data.
		/// </summary>
		public void SetParentCurve(Curve inValue, bool inManageUndoRedo)
			{ SetAddress(parentCurve, inValue, delegate(Curve v) { this.parentCurve = v;  this.OnPropertyChanged("ParentCurve", ParentCurvePM); }, "ParentCurve", inManageUndoRedo); }
		public void SetParentCurveRaw(Curve inValue) { parentCurve = inValue; }

		#region Reference(s) access
		[DataMember]
		public int CurveId
		{
			// -1 stands for no parent curve.
			get { return (parentCurve != null ? parentCurve.RefId : -1); }
			set
			{
				// The id resolves through ResolveAddress, and the delegate stores the found object
				// as the parent curve.
				ResolveAddress(value, parentCurve, delegate(IReferenceable r) { parentCurve = (Curve)r; }, "ParentCurve");
			}
		}
		#endregion

		[BooleanParameterTypeAttribute(
			Name = "CompositeCurveSegment_SameSens", 
			ResourceType = typeof(Resources))]
		[DataMember(EmitDefaultValue=false)]
		public bool SameSens
		{
			get { return sameSens; }
			set { this.SetSameSens(value, true); }
		}
		/// <summary>
		/// CompositeCurve.ReverseOrientation flips segments through this setter.
		/// </summary>
		public void SetSameSens(bool inValue, bool inManageUndoRedo)
			{ SetValue(sameSens, inValue, delegate(bool v) { this.sameSens = v;  this.OnPropertyChanged("SameSens", SameSensPM); }, "SameSens", inManageUndoRedo); }
		public void SetSameSensRaw(bool inValue) { sameSens = inValue; }

		#endregion
		#region Constructor(s)/Destructor(Finalize)

		/// <summary>
		/// Defaults to a continuous transition, no parent curve and a sense opposite to the parent.
		/// </summary>
		public CompositeCurveSegment()
		{
			this.transition = CompositeCurveSegment.TransitionCode.Continuous;
			this.parentCurve = null;
			this.sameSens = false;
		}

		public CompositeCurveSegment(Curve inParentCurve, bool inSameSens)
		{
			this.transition = CompositeCurveSegment.TransitionCode.Continuous;
			this.parentCurve = inParentCurve;
			this.sameSens = inSameSens;
		}

		/// <summary>
		/// Fields are read in the order WriteRaw writes them.
		/// </summary>
		protected CompositeCurveSegment(IReader inReader)
			: base(inReader)
		{
			transition = (TransitionCode)inReader.ReadEnumAsByte("Transition");
			inReader.ReadAddress<Curve>("ParentCurve", this, delegate(Curve r) { parentCurve = r; });
			sameSens = inReader.ReadBool("SameSens");
		}

		public CompositeCurveSegment(CompositeCurveSegment inCompositeCurveSegment)
			: this(inCompositeCurveSegment, null)
		{ }

		public CompositeCurveSegment(CompositeCurveSegment inCompositeCurveSegment, CopyingInfos inInfos)
			: base(inCompositeCurveSegment, inInfos)
		{
			transition = inCompositeCurveSegment.transition;
			// Only a non-null parent copied with CopyingInfos becomes a new object; otherwise the
			// copy shares the source's parent curve.
			parentCurve = inInfos != null && inCompositeCurveSegment.parentCurve != null 
				? inInfos.Copy(inCompositeCurveSegment.parentCurve) 
				: inCompositeCurveSegment.parentCurve;
			sameSens = inCompositeCurveSegment.sameSens;
		}
		
		/// <summary>
		/// The parent curve becomes its CopyAbsolute copy for inFrame, so the source must have one.
		/// </summary>
		private CompositeCurveSegment(CompositeCurveSegment inCompositeCurveSegment, Frame inFrame)
			: base(inCompositeCurveSegment, (CopyingInfos)null)
		{
			transition = inCompositeCurveSegment.transition;
			parentCurve = inCompositeCurveSegment.parentCurve.CopyAbsolute(inFrame);
			sameSens = inCompositeCurveSegment.sameSens;
		}

		#endregion
		#region Method(s)

		public override bool Equals(object obj) { return Equals(obj as CompositeCurveSegment); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		#region Reference(s)

		/// Unreference ///

		public override void Unreference(bool inManageUndoRedo)
		{
			// The parent link is cleared before the base class unreferences its own data.
			this.SetParentCurve(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}


		/// GetReferencedItems ///

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Base items come first, then the parent curve when there is one.
			foreach (IEditable referenced in base.GetReferencedItems())
				yield return referenced;
			if (parentCurve != null)
				yield return parentCurve;
		}
		
		#endregion

		#region Algo
		
		/// GetPolyline ///

		public PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, 
			Func<Curve, Point, Point, bool> inEval)
		{
			// The parent's polyline is reversed in place when the segment runs against it, so the
			// result follows the segment's direction.
			PolylineCurve vPolyline = parentCurve.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
			if(vPolyline == null)
				return null;

			if(!sameSens)
				vPolyline.Reverse();

			return vPolyline;
		}


		/// ComputeBox ///

		public void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
		{
			// Reads the box straight from the parent curve; the sense flag does not affect it.
			parentCurve.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
		}
		
		#endregion

		#region Copy
		
		/// CopyAbsolute ///

		public CompositeCurveSegment CopyAbsolute(Frame inFrame) { return new CompositeCurveSegment(this, inFrame); }

		#endregion

		#region IEditable, IReplaceable, ISimilar, IEquatable
		
		/// IsSimilar ///

		public override bool IsSimilar(object inOther)
		{
			CompositeCurveSegment vOtherCCS = inOther as CompositeCurveSegment;
			if (vOtherCCS == null)
				return false;

			if (!transition.Equals(vOtherCCS.transition))
				return false;
			// The parent curve is compared by similarity here, but by identity in Equals.
			if (!Editable.AreSimilar(this.parentCurve, vOtherCCS.parentCurve))
				return false;
			if (!sameSens.Equals(vOtherCCS.sameSens))
				return false;

			return base.IsSimilar(vOtherCCS);
		}


		/// IEquatable ///

		public bool Equals(CompositeCurveSegment other)
		{
			if (other == null)
				return false;
			if (!transition.Equals(other.transition))
				return false;
			// The parent must be the very same object.
			if (!object.ReferenceEquals(parentCurve, other.parentCurve))
				return false;
			if (!sameSens.Equals(other.sameSens))
				return false;
			return base.Equals(other);
		}
		

		/// Equalise ///

		public override bool Equalise(object inOther)
		{
			CompositeCurveSegment vOtherCCS = inOther as CompositeCurveSegment;
			if (vOtherCCS == null)
				return false;

			bool vRet = false;

			// Each difference is adopted through its property setter, so each records undo/redo; |
			// keeps base.Equalise running even after a change.
			if (!transition.Equals(vOtherCCS.transition))
				{ Transition = vOtherCCS.transition;  vRet = true; }
			if (!object.ReferenceEquals(parentCurve, vOtherCCS.parentCurve))
				{ ParentCurve = vOtherCCS.parentCurve;  vRet = true; }
			if (!sameSens.Equals(vOtherCCS.sameSens))
				{ SameSens = vOtherCCS.sameSens;  vRet = true; }

			return vRet | base.Equalise(inOther);
		}
		
		#endregion

		#region IDeclareKnownType
		
		/// GetKnownType ///

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Feeds the KnownType attribute with every type the application's known-object factory
			// reports.
			return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}


		/// IDeclareKnownType.GetTypeIdentifier / GetInstanciateKnownObjectDelegate / GetKnownTypes ///

		public override Guid GetTypeIdentifier() { return CompositeCurveSegment.TypeIdentifier; }
		/// <summary>
		/// Factories for a blank instance and for one read from an IReader.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() 
			{ return delegate() { return new CompositeCurveSegment(); }; }
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() 
			{ return delegate(IReader reader) { return new CompositeCurveSegment(reader); }; }
		public override Type[] GetKnownTypes() { return new Type[] { typeof(CompositeCurveSegment) }; }

		#endregion

		#region ICloningable
		
		/// Clone ///

		public override object Clone() { return new CompositeCurveSegment(this); }

		#endregion

		#region ICopyable
		
		/// Copy ///

		public override object Copy(CopyingInfos inInfos) { return new CompositeCurveSegment(this, inInfos); }

		#endregion

		#region IReplaceable
		
		/// Replace ///

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			CompositeCurveSegment vOtherCCS = inOther as CompositeCurveSegment;
			if (vOtherCCS == null)
				return false;

			// Only checks the type; the fields are left to the base replacement.
			return base.Replace(vOtherCCS, inInfos);
		}


		/// ReplaceReference ///

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// inInfos.Replace swaps the parent curve through SetParentCurve when it matches inOld;
			// | keeps the base reference replacement running.
			bool vRet = inInfos.Replace<Curve>(this, this.parentCurve, inOld, inNew, 
				delegate(Curve v, bool b) { this.SetParentCurve(v, b); });

			return vRet | base.ReplaceReference(inOld, inNew, inInfos);
		}
		
		#endregion
		#region Serialization/Deserialization

		/// Serialization ///

		protected override Int64 WriteRaw(IWriter inWriter)
		{
			Int64 vRet = base.WriteRaw(inWriter);
			// Base data first, then transition, parent address and sense flag, summing the written
			// counts; ReadRaw and the reader constructor rely on this order.
			vRet += inWriter.WriteEnumAsByte<TransitionCode>("Transition", (byte)transition);
			vRet += inWriter.WriteAddress("ParentCurve", parentCurve);
			vRet += inWriter.WriteBool("SameSens", sameSens);
			return vRet;
		}


		/// Deserialization ///

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			// Reads in the same order as WriteRaw.
			transition = (TransitionCode)inReader.ReadEnumAsByte("Transition");
			inReader.ReadAddress<Curve>("ParentCurve", this, delegate(Curve r) { parentCurve = r; });
			sameSens = inReader.ReadBool("SameSens");
		}

		#endregion
		#endregion
	}
}
