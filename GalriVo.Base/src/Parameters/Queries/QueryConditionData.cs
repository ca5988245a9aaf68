/*
 * Holds one condition of a query: a parameter type path, a comparison operator and a reference
 * value to compare against. Setting the path through its property runs Init, which picks the first
 * operator the path allows and the path's default value, and raises change notifications for the
 * editor. The path crosses serialization as an identifier string and the reference value as a
 * string produced by that path. GetWhereExpression asks the path for a filter lambda for the
 * chosen operator, and CanRunQuery checks beforehand that path, operator and value are all usable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.Parameters.Queries {
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public sealed class QueryConditionData : ObjectInEditable, IQueryConditionData, IEquatable<QueryConditionData> {
		#region Accessors

		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string ParameterTypeIdentifier {
			get => path == null ? string.Empty : path.GetIdentifier();
			set {
				// Goes through Path rather than the field, so the reference value is reset by Init;
				// the operator already held is kept when the new path accepts it.
				ConditionOperator previousOperator = conditionOperator;
				Path = value.GetParameterTypePathFromIdentifier();
				if(AvailableConditions.Contains(previousOperator)) {
					ConditionOperator = previousOperator;
				}

				OnPropertyChanged(nameof(ParameterTypeIdentifier));
			}
		}

		private IParameterTypePath path = null;
		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public IParameterTypePath Path {
			get => path;
			set => this.SetValue(path, value,
				v => {
					path = v;
					Init();

					OnPropertyChanged(nameof(Path));
					OnPropertyChanged(nameof(AvailableConditions));
				}, nameof(Path));
		}
		
		private ConditionOperator conditionOperator = ConditionOperator.Equals;
		[EnumParameterType(Name = "QueryCondition_ConditionOperator", ResourceType = typeof(Resources), EnumType = typeof(ConditionOperator))]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(ConditionOperator.Equals)]
		public ConditionOperator ConditionOperator {
			get => conditionOperator;
			set => this.SetValue(conditionOperator, value,
				v => {
					conditionOperator = v;
					OnPropertyChanged(nameof(ConditionOperator));
				}, nameof(ConditionOperator));
		}
		
		private object referenceValue = null;
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string SerializedReferenceValue {
			// Without a path the serialized value is an empty string; if the path fails to
			// serialize the value, null is returned instead of throwing.
			get {
				try {
					return path != null ? path.SerializeValue(referenceValue) : string.Empty;
				}
				catch(Exception) {
					return null;
				}
			}
			set {
				try {
					// With no path or a failed parse the reference value becomes null, and the
					// notifications fire in every case.
					referenceValue = path?.DeserializeValue(value);
				}
				catch(Exception) {
					referenceValue = null;
				}

				OnPropertyChanged(nameof(ParameterTypeIdentifier));
				OnPropertyChanged(nameof(ReferenceValue));
			}
		}
		[IgnoreEntityFramework]
		[XmlIgnore]
		[IgnoreDataMember]
		public object ReferenceValue {
			get => referenceValue;
			set => this.SetValue(referenceValue, value,
				v => {
					referenceValue = v;
					OnPropertyChanged(nameof(ReferenceValue));
				}, nameof(ReferenceValue));
		}

		/// <summary>
		/// With no path every ConditionOperator value is listed; otherwise only those the path
		/// accepts, in the order Enum.GetValues returns them.
		/// </summary>
		public IEnumerable<ConditionOperator> AvailableConditions {
			get {
				foreach(ConditionOperator condition in Enum.GetValues(typeof(ConditionOperator))) {
					if(path != null && !path.CanUseCondition(condition)) {
						continue;
					}

					yield return condition;
				}
			}
		}

		#endregion

		#region Constructors

		public QueryConditionData() {
			path = null;

			conditionOperator = ConditionOperator.Equals;
			referenceValue = null;
		}

		public QueryConditionData(IEditable inEditable)
			: base(inEditable) {
			path = null;

			conditionOperator = ConditionOperator.Equals;
			referenceValue = null;
		}

		public QueryConditionData(QueryConditionData inQueryConditionData)
			: base(inQueryConditionData) {
			path = inQueryConditionData.path;

			conditionOperator = inQueryConditionData.conditionOperator;
			referenceValue = inQueryConditionData.referenceValue;
		}
		#endregion

		#region Functions

		#region Life

		/// <summary>
		/// Shows only the operator, not the path or the reference value.
		/// </summary>
		public override string ToString() {
			return conditionOperator.ToString();
		}

		public override bool Equals(object obj) {
			if(!(obj is QueryConditionData other)) {
				return false;
			}

			return Equals(other);
		}

		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType() {
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region IEquatable override

		public bool Equals(QueryConditionData other) {
			if(other == null) {
				return false;
			}

			// Path and reference value are typed as interface and object, so these checks compare
			// references, not contents.
			if(path != other.path) {
				return false;
			}

			if(conditionOperator != other.conditionOperator) {
				return false;
			}

			if(referenceValue != other.referenceValue) {
				return false;
			}

			return base.Equals(other);
		}
		#endregion

		#region Equalise override

		/// <summary>
		/// The path is copied first because setting Path runs Init, which resets the operator and
		/// the value; the next two steps then overwrite those with the other's. For example, with a
		/// different path and the same operator, Init may pick another operator, and the second
		/// check puts the other's back. Returns true if any field differed.
		/// </summary>
		public override bool Equalise(object inOther) {
			if(!(inOther is QueryConditionData other)) {
				return false;
			}

			bool wasModified = false;

			if(path != other.path) {
				Path = other.path;
				wasModified = true;
			}

			if(conditionOperator != other.conditionOperator) {
				ConditionOperator = other.conditionOperator;
				wasModified = true;
			}

			if(referenceValue != other.referenceValue) {
				ReferenceValue = other.referenceValue;
				wasModified = true;
			}

			return wasModified;
		}
		#endregion

		#region IKnownObject override

		private static readonly Guid TypeIdentifier = new Guid("C2B19ED6-9FD8-47CE-A3A3-53B1B5B5336A");

		public override Guid GetTypeIdentifier() {
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			return () => new QueryConditionData();
		}

		public override Type[] GetKnownTypes() {
			return new[] {
				typeof(QueryConditionData),
				typeof(ConditionOperator)
			};
		}
		#endregion

		#region ICloneable override

		public override object Clone() {
			return new QueryConditionData(this);
		}
		#endregion

		#region IQueryConditionData

		/// <summary>
		/// Returns null when there is no path or the path yields no expression; otherwise the
		/// lambda is passed through this object's Convert extension.
		/// </summary>
		public LambdaExpression GetWhereExpression() {
			if(path == null) {
				return null;
			}

			LambdaExpression expression = path.GetWhereExpression(ConditionOperator);

			return expression == null ? null : this.Convert(expression);
		}
		#endregion

		/// <summary>
		/// If the path allows no operator, FirstOrDefault gives the enum's default value; with no
		/// path the reference value is left as it was.
		/// </summary>
		public void Init() {
			ConditionOperator = AvailableConditions.FirstOrDefault();
			
			if(path != null) {
				ReferenceValue = path.DefaultValue;
			}
		}

		/// <summary>
		/// False when there is no path, when the current operator is not among those the path
		/// allows, or when the path rejects the reference value.
		/// </summary>
		public bool CanRunQuery() {
			if(path == null) {
				return false;
			}

			if(!AvailableConditions.Contains(ConditionOperator)) {
				return false;
			}

			if(!path.CanUseValue(ReferenceValue)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads the path's property from the given owner; null when there is no path.
		/// </summary>
		public object GetCurrentValue(object inOwner) {
			return path?.Property.GetValue(inOwner);
		}
		#endregion
	}
}
