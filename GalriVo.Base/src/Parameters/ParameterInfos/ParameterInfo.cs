/*
 * Abstract base for stored parameter descriptions that keeps only the path to a parameter type.
 * The path is serialized as a string identifier and converted back on assignment, while Path
 * itself is excluded from data contract, XML and Entity Framework mapping. Write and Read are
 * fixed entry points that call the virtual WriteRaw and ReadRaw, so subclasses append their own
 * fields after calling the base. Equality and hashing depend on the path alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Parameters.ParameterInfos {
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public abstract class ParameterInfo : IParameterInfo, IEquatable<ParameterInfo> {
		#region Accessors

		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string ParameterTypeIdentifier {
			// With no path the identifier is an empty string rather than null, so a missing path
			// is written as an empty string.
			get => path == null ? string.Empty : path.GetIdentifier();
			// Assigning the identifier replaces the path with the one parsed from the string by
			// GetParameterTypePathFromIdentifier.
			set => Path = value.GetParameterTypePathFromIdentifier();
		}

		private IParameterTypePath path = null;

		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public IParameterTypePath Path {
			get => path;
			set => path = value;
		}
		#endregion

		#region Constructors

		protected ParameterInfo() {
			path = null;
		}

		protected ParameterInfo(IParameter inParameter) {
			path = inParameter.Path;
		}

		/// <summary>
		/// Assigns through the property rather than the field, so the string read here is turned
		/// into a path.
		/// </summary>
		protected ParameterInfo(IReader inReader) {
			ParameterTypeIdentifier = inReader.ReadString(nameof(ParameterTypeIdentifier));
		}

		protected ParameterInfo(ParameterInfo inParameterInfo) {
			path = inParameterInfo.path;
		}
		#endregion

		#region Functions

		#region Life

		public override bool Equals(object obj) {
			return Equals(obj as ParameterInfo);
		}

		public override int GetHashCode() {
			// Hashes the path, matching Equals, so equal instances hash the same.
			return path == null ? 0 : path.GetHashCode();
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() {
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region IEquatable implementation

		public bool Equals(ParameterInfo other) {
			if(other == null) {
				return false;
			}

			// Uses the static object.Equals, so two null paths count as equal and otherwise the
			// path's own Equals decides.
			if(!Equals(path, other.path)) {
				return false;
			}

			return true;
		}
		#endregion

		#region IKnownObject implementation

		public abstract Guid GetTypeIdentifier();

		public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();

		public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();

		public virtual Type[] GetKnownTypes(){
			return new[] {
				typeof(ParameterInfo)
			};
		}
		#endregion

		#region IParameterInfo

		public abstract IParameter GenerateParameter<T>(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath);
		#endregion

		#region IWriteableWithType

		public long Write(IWriter inWriter){
			return WriteRaw(inWriter);
		}

		/// <summary>
		/// Only the identifier string is written at this level; the local copy lets it be passed by
		/// ref.
		/// </summary>
		protected virtual long WriteRaw(IWriter inWriter) {
			string parameterTypeId = ParameterTypeIdentifier;
			return inWriter.WriteString(nameof(ParameterTypeIdentifier), ref parameterTypeId);
		}
		#endregion

		#region IReadableWithType

		public void Read(IReader inReader) {
			ReadRaw(inReader);
		}

		protected virtual void ReadRaw(IReader inReader) {
			ParameterTypeIdentifier = inReader.ReadString(nameof(ParameterTypeIdentifier));
		}
		#endregion

		#region ICloneable

		public abstract object Clone();
		#endregion
		#endregion
	}
}
