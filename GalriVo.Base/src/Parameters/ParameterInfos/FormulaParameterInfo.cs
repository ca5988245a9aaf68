/*
 * Describes a parameter whose value comes from a formula string, adding that string to the path
 * kept by ParameterInfo. An instance can be filled from a live IFormulaParameter, from an IReader,
 * or by copying another one, and GenerateParameter turns it back into a FormulaParameter<T>. The
 * known-object members give the factory a fixed type identifier and delegates that create blank or
 * reader-filled instances. The formula is written after the base fields and read back in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Parameters.ParameterInfos {
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class FormulaParameterInfo : ParameterInfo, IFormulaParameterInfo, IEquatable<FormulaParameterInfo> {
		#region Accessors

		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string Formula { get; set; }
		#endregion

		#region Constructors

		public FormulaParameterInfo() {
			Formula = null;
		}

		public FormulaParameterInfo(IFormulaParameter inFormulaParameter)
			: base(inFormulaParameter) {
			Formula = inFormulaParameter.Formula;
		}

		/// <summary>
		/// The base constructor reads the type identifier first, so Formula is read second,
		/// matching the order in which WriteRaw writes them.
		/// </summary>
		protected FormulaParameterInfo(IReader inReader)
			: base(inReader) {
			Formula = inReader.ReadString(nameof(Formula));
		}

		public FormulaParameterInfo(FormulaParameterInfo inFormulaParameterInfo)
			: base(inFormulaParameterInfo) {
			Formula = inFormulaParameterInfo.Formula;
		}
		#endregion

		#region Functions

		#region Life

		public override bool Equals(object obj) {
			return Equals(obj as FormulaParameterInfo);
		}

		public override int GetHashCode() {
			// Hash of the formula only, which Equals compares ordinally, so equal instances hash
			// the same.
			return Formula == null ? 0 : StringComparer.Ordinal.GetHashCode(Formula);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() {
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region IParameterInfo override

		public override IParameter GenerateParameter<T>(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath) {
			return new FormulaParameter<T>(inParameterType, inOwner, inPath, this);
		}
		#endregion

		#region IEquatable implementation

		/// <summary>
		/// Formula is compared ordinally, so any difference in case or culture makes two instances
		/// unequal; the path check is left to the base class.
		/// </summary>
		public bool Equals(FormulaParameterInfo other) {
			if(other == null) {
				return false;
			}

			if(!string.Equals(Formula, other.Formula, StringComparison.Ordinal)) {
				return false;
			}

			return base.Equals(other);
		}
		#endregion

		#region IKnownObject override

		private static readonly Guid TypeIdentifier = new Guid("FEF433DA-0492-4790-83CB-611464070C7D");

		public override Guid GetTypeIdentifier() {
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			return () => new FormulaParameterInfo();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			return reader => new FormulaParameterInfo(reader);
		}

		public override Type[] GetKnownTypes() {
			return new[] {
				typeof(FormulaParameterInfo)
			};
		}
		#endregion

		#region ICloneable override

		/// <summary>
		/// Goes through the copy constructor, so the clone shares the formula string and the path
		/// reference with its source.
		/// </summary>
		public override object Clone() {
			return new FormulaParameterInfo(this);
		}
		#endregion

		#region IWriteableWithType override

		/// <summary>
		/// Base fields are written first and the counts returned by each write are summed; the
		/// local copy is needed because WriteString takes its argument by ref, which a property
		/// cannot be passed as.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter) {
			long ret = base.WriteRaw(inWriter);

			string formula = Formula;
			ret += inWriter.WriteString(nameof(Formula), ref formula);

			return ret;
		}
		#endregion

		#region IReadableWithType override

		/// <summary>
		/// Must keep the same order as WriteRaw, base identifier first and Formula after it, or the
		/// fields would be read into the wrong members.
		/// </summary>
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);

			Formula = inReader.ReadString(nameof(Formula));
		}
		#endregion
		#endregion
	}
}
