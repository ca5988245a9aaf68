/*
 * Declares the abstract base for binary writers that serialize IWritable objects property by
 * property through IWriter. It stores the WriterOptions flags and calls the OnOptionsChanged hook
 * only when an assignment changes them. Start and End accept every call by default, and every
 * typed Write method is abstract, so each concrete subclass defines the actual encoding.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Threading;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Core.Types;

namespace GalriVo.Base.RW.Serializers
{
	public abstract class BaseBinaryWriter : IWriter
	{
		/// <summary>
		/// List of bitflags
		/// </summary>
		private WriterOptions options;
		
		
		#region Properties

		public abstract SemVersion FileVersion { get; }
		
		public WriterOptions Options
		{
			get => options;
			set
			{
				// Assigning the current value again returns here, so OnOptionsChanged runs only on
				// a real change.
				if (value == options)
				{
					return;
				}
				// The field is updated before the hook runs, so an override reading Options sees
				// the new flags.
				options = value;
				OnOptionsChanged();
			}
		}

		#endregion

		/// <summary>
		/// Empty by default; a subclass overrides it to react to changed flags.
		/// </summary>
		protected virtual void OnOptionsChanged()
		{
		}

		#region Methods

		/// <summary>
		/// Returns true without using inSize; a subclass overrides it when work is needed before
		/// writing.
		/// </summary>
		public virtual bool Start(long inSize)
		{
			return true;
		}

		/// <summary>
		/// Also returns true by default, so a subclass without a closing step can leave it alone.
		/// </summary>
		public virtual bool End()
		{
			return true;
		}
		
		/// <summary>
		/// Entry point for a whole object, taking a cancellation token and a progress sink; the
		/// typed Write methods below handle single properties.
		/// </summary>
		public abstract long Write<TWritable>(TWritable inWritable, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TWritable : class, IWritable;

		#endregion

		#region Serialization Methods

		public abstract long WriteFileVersion(string inPropertyName, SemVersion inValue);
		
		public abstract long WriteBool(string inPropertyName, bool inValue);
		public abstract long WriteInt(string inPropertyName, int inValue);
		public abstract long WriteNullableInt(string inPropertyName, int? inValue);
		public abstract long WriteInts(string inPropertyName, IList<int> inValue);
		public abstract long WriteLong(string inPropertyName, long inValue);
		public abstract long WriteFloat(string inPropertyName, float inValue);
		public abstract long WriteDouble(string inPropertyName, double inValue);
		public abstract long WriteDoubles(string inPropertyName, List<double> inValue);

		public abstract long WriteDoublesList(string inPropertyName, List<List<double>> inValue);

		public abstract long WriteString(string inPropertyName, ref string inValue);
		public abstract long WriteStrings(string inPropertyName, List<string> inValue);
		public abstract long WriteGuid(string inPropertyName, ref Guid inValue);
		
		/// <summary>
		/// The attribute makes every call produce a compiler warning pointing to WriteUri, but the
		/// member stays abstract, so each subclass must still implement it.
		/// </summary>
		[Obsolete("Use WriteUri")]
		public abstract long WriteUriBeforeV57(string inPropertyName, Uri inValue);
		public abstract long WriteUri(string inPropertyName, Uri inValue);
		public abstract long WriteDateTime(string inPropertyName, ref DateTime inValue);
		/// <summary>
		/// The value arrives already converted to a byte, and TEnum is constrained only to struct,
		/// so the type argument is not checked to be an enum.
		/// </summary>
		public abstract long WriteEnumAsByte<TEnum>(string inPropertyName, byte inValue) where TEnum : struct;
		public abstract long WriteEnumAsInt<TEnum>(string inPropertyName, int inValue) where TEnum : struct;
		public abstract long WriteByte(string inPropertyName, byte inValue);
		public abstract long WriteBytes(string inPropertyName, byte[] inValue);

		/// <summary>
		/// Struct writables are passed by ref, while the nullable variant takes a TWritable? by
		/// value.
		/// </summary>
		public abstract long WriteWritableStruct<TWritable>(string inPropertyName, ref TWritable inValue) where TWritable : struct, IWritable;
		public abstract long WriteWritableNullableStruct<TWritable>(string inPropertyName, TWritable? inValue) where TWritable : struct, IWritable;
		public abstract long WriteWritableStructList<TWritable>(string inPropertyName, IList<TWritable> inValue) where TWritable : struct, IWritable;

		public abstract long WriteWritable<TWritable>(string inPropertyName, TWritable inValue) where TWritable : class, IWritable;
		public abstract long WriteWritables<TWritable>(string inPropertyName, IList<TWritable> inValue) where TWritable : class, IWritable;
		
		public abstract long WriteInEditable<TInEditable>(string inPropertyName, TInEditable inValue) where TInEditable : class, IInEditable;
		public abstract long WriteInEditables<TInEditable>(string inPropertyName, IList<TInEditable> inValue) where TInEditable : class, IInEditable;

		public abstract long WriteReference<TReference>(string inPropertyName, TReference inValue) where TReference : class, IReference;
		public abstract long WriteReferences<TReference>(string inPropertyName, IList<TReference> inValue) where TReference : class, IReference;
		/// <summary>
		/// This and the following methods require types that are both IReferenceable and IWritable.
		/// </summary>
		public abstract long WriteByReference<TReferenceable>(string inPropertyName, TReferenceable inValue) where TReferenceable : class, IReferenceable, IWritable;
		public abstract long WriteByReferences<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) where TReferenceable : class, IReferenceable, IWritable;
		/// <summary>
		/// Overload for a HashSet; HashSet enumeration order is not guaranteed, so items are
		/// written in whatever order the set yields.
		/// </summary>
		public abstract long WriteByReferences<TReferenceable>(string inPropertyName, HashSet<TReferenceable> inValue) where TReferenceable : class, IReferenceable, IWritable;
		public abstract long WriteByReferencesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) where TReferenceable : class, IReferenceable, IWritable;
		public abstract long WriteAddress<TReferenceable>(string inPropertyName, TReferenceable inValue) where TReferenceable : class, IReferenceable, IWritable;
		public abstract long WriteAddresses<TReferenceable>(string inPropertyName, IList<TReferenceable> inValue) where TReferenceable : class, IReferenceable, IWritable;
		public abstract long WriteAddressesList<TReferenceable>(string inPropertyName, List<List<TReferenceable>> inValue) where TReferenceable : class, IReferenceable, IWritable;
		public abstract long WriteId<TReferenceable>(string inPropertyName, TReferenceable inValue) where TReferenceable : class, IReferenceable, IWritable;
		#endregion
	}
}
