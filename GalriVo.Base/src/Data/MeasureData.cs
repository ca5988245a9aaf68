/**************************************************************/
/*                                      MeasureData.cs        */
/**************************************************************/
/*                    JEU 07/11/2019   -   15H04              */
/**************************************************************/

// Using.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;


namespace GalriVo.Base.Data
{
	/// <summary>
	/// Represents a set of measure (values) taken by a device.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class MeasureData : ObjectInEditable, IMeasureData, IEquatable<MeasureData>
	{
		#region Public constants.

		/// <summary>
		/// Token used for stream.
		/// </summary>
		public static readonly char Token = '$';

		/// <summary>
		/// Current version.
		/// </summary>
		public static readonly int CurrentVersion = 0;

		#endregion
		/**************************************************************/


		#region Private consts.

		/// <summary>
		/// Identifier of the type. Must be unique.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("69516A4F-DE99-4CB9-80DE-B2CBEACBA1C2");

		#endregion
		/**************************************************************/

		#region Attributes.

		/// <summary>
		/// Type of measure.
		/// </summary>
		private MeasureTypes types;
		[EnumParameterType(Name = "MeasureData_Types",
						   ResourceType = typeof(Resources),
						   EnumType = typeof(MeasureTypes)
		)]
		[DataMember]
		public MeasureTypes Types
		{
			get { return this.types; }
			set
			{
				this.SetValue(this.types, value,
							  (v) =>
							  {
								  this.types = v;
								  this.OnPropertyChanged("Types");
							  },
							  "Types");
			}
		}

		/// <summary>
		/// Date of the set of measure.
		/// </summary>
		private DateTime date;
		[DateTimeParameterType(Name = "MeasureData_Date",
							   ResourceType = typeof(Resources)
		)]
		[DataMember]
		public DateTime Date
		{
			get { return this.date; }
			set
			{
				this.SetDateTime(this.date, value,
								 (v) =>
								 {
									 this.date = v;
									 this.OnPropertyChanged("Date");
								 },
								 "Date");
			}
		}

		/// <summary>
		/// Sensor name which have takedn the values.
		/// </summary>
		private string sensorName;
		[StringParameterType(Name = "MeasureData_SensorName",
							 ResourceType = typeof(Resources)
		)]
		[DataMember(Name = "Sensor",
					EmitDefaultValue = false
		)]
		[DefaultValue(null)]
		public string SensorName
		{
			get { return this.sensorName; }
			set
			{
				this.SetValue(this.sensorName, value,
							  (v) =>
							  {
								  this.sensorName = v;
								  this.OnPropertyChanged("SensorName");
							  },
							  "SensorName");
			}
		}

		/// <summary>
		/// Serialization version of measure.
		/// </summary>
		private Int32 serializationVersion;
		[DataMember(Name = "Version",
					EmitDefaultValue = false
		)]
		[DefaultValue(null)]
		public Int32 SerializationVersion
		{
			get { return this.serializationVersion; }
			set
			{
				this.SetValue(this.serializationVersion, value,
							  (v) =>
							  {
								  this.serializationVersion = v;
								  this.OnPropertyChanged("SerializationVersion");
							  },
							  "SerializationVersion");
			}
		}

		/// <summary>
		/// Serialized measure.
		/// </summary>
		private string serializedMeasure;
		[DataMember(Name = "Measure",
					EmitDefaultValue = false
		)]
		[DefaultValue(null)]
		public string SerializedMeasure
		{
			get { return this.serializedMeasure; }
			set
			{
				this.SetValue(this.serializedMeasure, value,
							  (v) =>
							  {
								  this.serializedMeasure = v;
								  this.OnPropertyChanged("SerializedMeasure");
							  },
							  "SerializedMeasure");
			}
		}

		/// <summary>
		/// Values measured.
		/// </summary>
		private List<IMeasureValue> measures;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		[XmlIgnore]
		public List<IMeasureValue> Measures
		{
			get
			{
				if (this.measures == null)
					this.ReadMeasureValues();
				return this.measures;
			}
			set
			{
				this.measures = value;
				this.WriteMeasureValues();
			}
		}

		#endregion
		/**************************************************************/

		#region Constructors.

		/// <summary>
		/// Basic constructor.
		/// </summary>
		public MeasureData()
		{
			this.types = MeasureTypes.None;
			this.date = DateTime.UtcNow;
			this.sensorName = null;
			this.serializationVersion = MeasureData.CurrentVersion;
			this.serializedMeasure = null;
			this.measures = null;
		}

		/// <summary>
		/// Constructor from a measure value.
		/// </summary>
		/// <param name="inMeasureValue">IMeasureValue. Mesaure value to set to the new instance.</param>
		public MeasureData(IMeasureValue inMeasureValue)
		{
			this.types = MeasureTypes.None;
			this.date = DateTime.UtcNow;
			this.sensorName = null;
			this.serializationVersion = MeasureData.CurrentVersion;
			this.serializedMeasure = null;
			this.Measures = inMeasureValue == null ? null : new List<IMeasureValue>() { inMeasureValue };
		}

		/// <summary>
		/// Constructor from the list of measures values.
		/// </summary>
		/// <param name="inMeasureValueList">List of IMeasureValue. List of measures values to set to the new instance.</param>
		public MeasureData(List<IMeasureValue> inMeasureValueList)
		{
			this.types = MeasureTypes.None;
			this.date = DateTime.UtcNow;
			this.sensorName = null;
			this.serializationVersion = MeasureData.CurrentVersion;
			this.serializedMeasure = null;
			this.Measures = inMeasureValueList;
		}

		/// <summary>
		/// Copy constructor. Create an instance with some reference values from inEditable.
		/// </summary>
		/// <param name="inEditable">IEditable to copy from.</param>
		public MeasureData(IEditable inEditable) : base(inEditable)
		{
			this.types = MeasureTypes.None;
			this.date = DateTime.UtcNow;
			this.sensorName = null;
			this.serializationVersion = MeasureData.CurrentVersion;
			this.serializedMeasure = null;
			this.measures = null;
		}

		/// <summary>
		/// Copy constructor. Create an new instance from inMeasureData.
		/// </summary>
		/// <param name="inMeasureData">IMeasureData, to copy values from.</param>
		public MeasureData(IMeasureData inMeasureData)
		{
			this.types = inMeasureData.Types;
			this.date = inMeasureData.Date;
			this.sensorName = inMeasureData.SensorName;
			this.serializationVersion = MeasureData.CurrentVersion;
			this.serializedMeasure = null;
			this.Measures = inMeasureData.Measures.Clone();
		}

		/// <summary>
		/// Copy constructor. Create an new instance from inMeasureData.
		/// </summary>
		/// <param name="inMeasureData">MeasureData. MeasureData to copy data from.</param>
		public MeasureData(MeasureData inMeasureData) : base(inMeasureData)
		{
			this.types = inMeasureData.types;
			this.date = inMeasureData.date;
			this.sensorName = inMeasureData.sensorName;
			this.serializationVersion = inMeasureData.serializationVersion;
			this.serializedMeasure = inMeasureData.serializedMeasure;
			this.measures = null;
		}

		#endregion
		/**************************************************************/

		#region Methods.

		/// <summary>
		/// Indicates if the measure set contains at least one objet of type <typeparamref name="TMeasureValue"/>.
		/// </summary>
		/// <typeparam name="TMeasureValue">
		/// TMeasureValue : IMeasureValue
		/// Type of measure to verify.
		/// </typeparam>
		/// <returns>bool. True if at least one measure value of the expected type is found, else false.</returns>
		public bool Contains<TMeasureValue>() where TMeasureValue : class, IMeasureValue
		{
			List<IMeasureValue> values = this.Measures;
			if (values == null)
				return false;

			for (int i = 0; i < values.Count; i++)
				if (values[i] is TMeasureValue)
					return true;
			return false;
		}

		/// <summary>
		/// Get the first measure value of type <typeparamref name="TMeasureValue"/> of the measure set.
		/// </summary>
		/// <typeparam name="TMeasureValue">
		/// TMeasureValue : IMeasureValue
		/// Type of measure value to verify.
		/// </typeparam>
		/// <returns>
		/// TMeasureValue.
		/// Expected measure value. Or null is no measure of expected type is found.
		/// </returns>
		public TMeasureValue First<TMeasureValue>() where TMeasureValue : class, IMeasureValue
		{
			List<IMeasureValue> values = this.Measures;
			if (values == null)
				return null;

			for (int i = 0; i < values.Count; i++)
			{
				TMeasureValue m = values[i] as TMeasureValue;
				if (m != null)
					return m;
			}
			return null;
		}

		/// <summary>
		/// Enumerate all measure value of the expected type <typeparamref name="TMeasureValue"/>.
		/// </summary>
		/// <typeparam name="TMeasureValue">
		/// TMeasureValue : IMeasureValue
		/// Type of measures values to enumerate.
		/// </typeparam>
		/// <returns>
		/// IEnumerable{TMeasureValue}.
		/// Enumerator on the expected measures values.
		/// </returns>
		public IEnumerable<TMeasureValue> Enumerate<TMeasureValue>() where TMeasureValue : class, IMeasureValue
		{
			List<IMeasureValue> values = this.Measures;
			if (values != null)
				for (int i = 0; i < values.Count; i++)
				{
					TMeasureValue m = values[i] as TMeasureValue;
					if (m != null)
						yield return m;
				}
		}

		/// <summary>
		/// Add a measure value to the measure set.
		/// </summary>
		/// <param name="inMeasureValue">IMeasureValue. IMeasureValue to add to the measure data.</param>
		public void Add(IMeasureValue inMeasureValue)
		{
			List<IMeasureValue> values = this.Measures;
			if (values == null)
				values = new List<IMeasureValue>(1);

			values.Add(inMeasureValue);
			this.Measures = values;
		}

		/// <summary>
		/// Cleat all measure values of the measure set.
		/// </summary>
		public void Clear()
		{
			this.Measures = null;
		}

		/// <summary>
		/// Read measure values from data value.
		/// </summary>
		protected void ReadMeasureValues()
		{
			if (String.IsNullOrEmpty(this.serializedMeasure))
				return;
			
			MeasureTypes types = MeasureTypes.None;
			String[] strValues = this.serializedMeasure.Split(new char[] { MeasureData.Token });
			List<IMeasureValue> values = new List<IMeasureValue>(strValues.Length);
			for (int i = 0; i < strValues.Length; i++)
			{
				IMeasureValue m = MeasureValue<Object>.Generate(strValues[i], this.serializationVersion);
				if (m != null)
				{
					values.Add(m);
					types |= m.GetMeasureType();
				}
			}
			this.measures = values;
			this.Types = types;
		}

		/// <summary>
		/// Write measure values to data value.
		/// </summary>
		protected void WriteMeasureValues()
		{
			String data = String.Empty;
			MeasureTypes types = MeasureTypes.None;
			if (this.measures != null)
			{
				StringBuilder builder = new StringBuilder();
				for (int i = 0; i < measures.Count; i++)
				{
					if (builder.Length > 0)
						builder.Append(MeasureData.Token);
					String serialization = measures[i].Serialize();
					if (serialization.Contains(MeasureData.Token.ToString()))
						throw new SerializationException(string.Format("{0} serialization must not contains '{1}' character.", typeof(IMeasureValue).Name, MeasureData.Token));
					builder.Append(serialization);
					types |= measures[i].GetMeasureType();
				}
				data = builder.ToString();
			}
			this.SerializedMeasure = data;
			this.Types = types;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Date : ");
			sb.Append(this.date.ToString(System.Globalization.CultureInfo.CurrentCulture));
			sb.Append(" Sensor = '");
			sb.Append(this.sensorName + "'");
			sb.Append(" Value(s) = '");
			for (int i = 0; this.Measures != null && i < this.Measures.Count; i++)
			{
				sb.Append(this.Measures[i].GetPrefix());
				sb.Append(":");
				sb.Append(this.Measures[i]);
				if (i + 1 < this.Measures.Count)
					sb.Append(", ");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// <c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(Object obj)
		{
			MeasureData measureData = obj as MeasureData;
			if (measureData == null)
				return false;
			return this.Equals(measureData);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion
		/**************************************************************/

		#region IKnownObject Membres

		[Preserve]
        private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

        /// <summary>
        /// Determines whether the specified MeasureData is equal to the current one.
        /// </summary>
        /// <param name="other">MeasureData. Other object to compare with this one.</param>
        /// <returns>bool. True if both objects hold the same values, else false.</returns>
        public bool Equals(MeasureData other)
		{
			if (other == null)
				return false;
			if (this.types != other.types)
				return false;
			if (!this.date.EqualsWithTol(other.date))
				return false;
			if (!String.Equals(this.sensorName, other.sensorName, StringComparison.Ordinal))
				return false;
			if (this.serializationVersion != other.serializationVersion)
				return false;
			if (!String.Equals(this.serializedMeasure, other.serializedMeasure, StringComparison.Ordinal))
				return false;

			return base.Equals(other);
		}
        
        /// <summary>
        /// Equalise this object reference with an other object reference value(s) only.
        /// </summary>
        /// <param name="inOther">Object to equalise with this.</param>
        /// <returns>bool. return true if some values of the current object are modified else false.</returns>
        public override bool Equalise(Object inOther)
        {
			MeasureData other = inOther as MeasureData;
			if (other == null)
				return false;

			bool isModified = false;

			if (this.types != other.types)
			{
				this.Types = other.types;
				isModified = true;
			}
			if (!this.date.EqualsWithTol(other.date))
			{
				this.Date = other.date;
				isModified = true;
			}
			if (!String.Equals(this.sensorName, other.sensorName, StringComparison.Ordinal))
			{
				this.SensorName = other.sensorName;
				isModified = true;
			}
			if (this.serializationVersion != other.serializationVersion)
			{
				this.SerializationVersion = other.serializationVersion;
				isModified = true;
			}
			if (!String.Equals(this.serializedMeasure, other.serializedMeasure, StringComparison.Ordinal))
			{
				this.SerializedMeasure = other.serializedMeasure;
				this.measures = null;
				isModified = true;
			}

			return isModified;
        }

        /// <summary>
        /// Returns a identifier to identify this object type.
        /// </summary>
        /// <returns>Guid. Guid the identify this object type.</returns>
        public override Guid GetTypeIdentifier()
		{
			return MeasureData.TypeIdentifier;
		}

        /// <summary>
        /// Returns a delegate used to instanciate this type in a KnownObject factory.
        /// </summary>
        /// <returns> InstanciateKnownObjectDelegate. Delegate used to instanciate this type in a known object factory.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
			return new InstanciateKnownObjectDelegate(() =>
			{
				return new MeasureData();
			});
        }

        /// <summary>
        /// Get a table containing all core known types.
        /// </summary>
        /// <returns>Type[]. Table containing all core known types.</returns>
        public override Type[] GetKnownTypes()
        {
			return new Type[] { typeof(MeasureData), typeof(MeasureTypes) };
        }

		#endregion
		/**************************************************************/

		#region ICloneable Members

		/// <summary>
		/// Retun a clone of this instance (Same reference values but un-edited and with a new identifier).
		/// Clone from a editable should not have any link with that editable (else, only a copy constructor is better).
		/// </summary>
		/// <returns>IEditable. Clone of this instance (Same reference values but un-edited and with a new identifier).</returns>
		public override object Clone()
		{
			return new MeasureData(this);
		}			

		#endregion
		/**************************************************************/
	}
}
