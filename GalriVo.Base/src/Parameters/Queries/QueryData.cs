/*
 * Holds the settings of one query: name, comment, creation time, how many records to take and
 * skip, and optional grouping, ordering and secondary ordering. Each option is switched on by a
 * flag and pointed at an IParameterTypePath. The flag, number, text, date and path properties set
 * their fields through SetValue or SetDateTime and raise a property change, and Equalise copies
 * differing values through those setters so the notifications fire. Paths are not serialized
 * directly; a string identifier property converts each one to and from a path. Equality and
 * Equalise compare paths by reference, and CanRunQuery refuses settings where an enabled option
 * lacks its path or both record counts are 0.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Parameters.Queries
{
    /// <summary>
    /// As in DefaultQuery, DataContractSerializer gets its known types from GetKnownType, which
    /// returns every type the factory holds.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class QueryData : ObjectInEditable, IQueryData, IEquatable<QueryData>
    {
        /// <summary>
        /// Fixed Guid handed out by GetTypeIdentifier for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D02B1E59-A4F2-4DB3-BE88-E40662A217EE");
        
        private string name;

        /// <summary>
        /// The attributes tie the property to a string editor with a localized label, and
        /// EmitDefaultValue false leaves a null name out of serialized output.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.QueryData_Name), ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = nameof(Name), EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.SetValue(name, value, v => { name = v; OnPropertyChanged(nameof(Name)); }, nameof(Name));
            }
        }
        
        private DateTime creationDate;

        /// <summary>
        /// Serialized under the member name Creation rather than CreationDate, so serialized data
        /// depends on that name; the setter uses SetDateTime instead of SetValue.
        /// </summary>
        [DateTimeParameterType(Name = nameof(Properties.Resources.QueryData_CreationDate), ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "Creation")]
        public DateTime CreationDate
        {
            get
            {
                return creationDate;
            }
            set
            {
                SetDateTime(creationDate, value, v => { creationDate = v; OnPropertyChanged(nameof(CreationDate)); }, nameof(CreationDate));
            }
        }

        private string comment;

        [StringParameterType(Name = nameof(Properties.Resources.QueryData_Comment), ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                this.SetValue(comment, value, v => { comment = v; OnPropertyChanged(nameof(Comment)); }, nameof(Comment));
            }
        }

        private int takeRecords;

        /// <summary>
        /// Declares an inclusive minimum of 0 with steps of 1 for editing; with EmitDefaultValue
        /// false a value of 0 is not written, and a newly constructed QueryData starts at 100.
        /// </summary>
        [IntegerParameterType(Name = nameof(Properties.Resources.QueryData_TakeRecords), ResourceType = typeof(Properties.Resources), MinValue = 0, Increment = 1, Min = Validation.Minimum.EqualsOrSuperiorThan)]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public int TakeRecords
        {
            get
            {
                return takeRecords;
            }
            set
            {
                this.SetValue(takeRecords, value, v => { takeRecords = v; OnPropertyChanged(nameof(TakeRecords)); }, nameof(TakeRecords));
            }
        }

        private int skipRecords;

        /// <summary>
        /// Same range rules as TakeRecords; it starts at 0, and together with TakeRecords it
        /// decides the last check in CanRunQuery.
        /// </summary>
        [IntegerParameterType(Name = nameof(Properties.Resources.QueryData_SkipRecords), ResourceType = typeof(Properties.Resources), MinValue = 0, Increment = 1, Min = Validation.Minimum.EqualsOrSuperiorThan)]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0)]
        public int SkipRecords
        {
            get
            {
                return skipRecords;
            }
            set
            {
                this.SetValue(skipRecords, value, v => { skipRecords = v; OnPropertyChanged(nameof(SkipRecords)); }, nameof(SkipRecords));
            }
        }

        private bool groupBy;

        [BooleanParameterType(Name = nameof(Properties.Resources.QueryData_GroupBy), ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public bool GroupBy
        {
            get
            {
                return groupBy;
            }
            set
            {
                this.SetValue(groupBy, value, v => { groupBy = v; OnPropertyChanged(nameof(GroupBy)); }, nameof(GroupBy));
            }
        }

        /// <summary>
        /// Carries GroupByPath in serialized form, because the path property itself is marked
        /// IgnoreDataMember, XmlIgnore and IgnoreEntityFramework.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string GroupByParameterTypeIdentifier
        {
            get
            {
                // A missing path reads back as an empty string rather than null.
                if (groupByPath == null)
                    return string.Empty;
                return groupByPath.GetIdentifier();
            }
            set
            {
                // This setter assigns through the GroupByPath property, so that property's
                // SetValue call runs before the identifier change is raised.
                GroupByPath = value.GetParameterTypePathFromIdentifier();
                OnPropertyChanged(nameof(GroupByParameterTypeIdentifier));
            }
        }

        private IParameterTypePath groupByPath;

        /// <summary>
        /// Path used when GroupBy is true; CanRunQuery rejects GroupBy without a path.
        /// </summary>
        [ParameterTypePathParameterType(Name = nameof(Properties.Resources.QueryData_GroupBy), ResourceType = typeof(Properties.Resources))]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IParameterTypePath GroupByPath
        {
            get
            {
                return groupByPath;
            }
            set
            {
                this.SetValue(groupByPath, value, v => { groupByPath = v; OnPropertyChanged(nameof(GroupByPath)); }, nameof(GroupByPath));
            }
        }

        private bool orderBy;

        [BooleanParameterType(Name = nameof(Properties.Resources.QueryData_OrderBy), ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public bool OrderBy
        {
            get
            {
                return orderBy;
            }
            set
            {
                this.SetValue(orderBy, value, v => { orderBy = v; OnPropertyChanged(nameof(OrderBy)); }, nameof(OrderBy));
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string OrderByParameterTypeIdentifier
        {
            get
            {
                if (orderByPath == null)
                    return string.Empty;
                return orderByPath.GetIdentifier();
            }
            set
            {
                // The field is assigned directly, so only the OrderByParameterTypeIdentifier
                // change is raised here, not one for OrderByPath.
                orderByPath = value.GetParameterTypePathFromIdentifier();
                OnPropertyChanged(nameof(OrderByParameterTypeIdentifier));
            }
        }

        private IParameterTypePath orderByPath;

        [ParameterTypePathParameterType(Name = nameof(Properties.Resources.QueryData_OrderBy), ResourceType = typeof(Properties.Resources))]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IParameterTypePath OrderByPath
        {
            get
            {
                return orderByPath;
            }
            set
            {
                this.SetValue(orderByPath, value, v => { orderByPath = v; OnPropertyChanged(nameof(OrderByPath)); }, nameof(OrderByPath));
            }
        }

        private OrderMethod orderMethod;

        /// <summary>
        /// Direction for the primary ordering, starting at OrderMethod.Increasing; ThenOrderMethod
        /// plays the same role for the secondary ordering.
        /// </summary>
        [EnumParameterType(Name = nameof(Properties.Resources.QueryData_OrderMethod), ResourceType = typeof(Properties.Resources), EnumType = typeof(OrderMethod))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public OrderMethod OrderMethod
        {
            get
            {
                return orderMethod;
            }
            set
            {
                this.SetValue(orderMethod, value, v => { orderMethod = v; OnPropertyChanged(nameof(OrderMethod)); }, nameof(OrderMethod));
            }
        }

        /// <summary>
        /// Secondary ordering flag; CanRunQuery checks its path only while OrderBy is also true.
        /// </summary>
        private bool thenOrderBy;

        [BooleanParameterType(Name = nameof(Properties.Resources.QueryData_ThenOrderBy), ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public bool ThenOrderBy
        {
            get
            {
                return thenOrderBy;
            }
            set
            {
                this.SetValue(thenOrderBy, value, v => { thenOrderBy = v; OnPropertyChanged(nameof(ThenOrderBy)); }, nameof(ThenOrderBy));
            }
        }

        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string ThenOrderByParameterTypeIdentifier
        {
            get
            {
                if (thenOrderByPath == null)
                    return string.Empty;
                return thenOrderByPath.GetIdentifier();
            }
            set
            {
                // As with OrderBy, the path field is set directly and only the identifier change
                // is announced.
                thenOrderByPath = value.GetParameterTypePathFromIdentifier();
                OnPropertyChanged(nameof(ThenOrderByParameterTypeIdentifier));
            }
        }

        private IParameterTypePath thenOrderByPath;

        [ParameterTypePathParameterType(Name = nameof(Properties.Resources.QueryData_ThenOrderBy), ResourceType = typeof(Properties.Resources))]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IParameterTypePath ThenOrderByPath
        {
            get
            {
                return thenOrderByPath;
            }
            set
            {
                this.SetValue(thenOrderByPath, value, v => { thenOrderByPath = v; OnPropertyChanged(nameof(ThenOrderByPath)); }, nameof(ThenOrderByPath));
            }
        }

        private OrderMethod thenOrderMethod;

        [EnumParameterType(Name = nameof(Properties.Resources.QueryData_ThenOrderMethod), ResourceType = typeof(Properties.Resources), EnumType = typeof(OrderMethod))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public OrderMethod ThenOrderMethod
        {
            get
            {
                return thenOrderMethod;
            }
            set
            {
                this.SetValue(thenOrderMethod, value, v => { thenOrderMethod = v; OnPropertyChanged(nameof(ThenOrderMethod)); }, nameof(ThenOrderMethod));
            }
        }


        /// <summary>
        /// Starts with no name or comment, the current UTC time, 100 records to take and none to
        /// skip, and grouping and both orderings switched off, with both directions set to
        /// increasing.
        /// </summary>
        public QueryData() : base()
        {
            name = null;
            comment = null;
            creationDate = DateTime.UtcNow;
            takeRecords = 100;
            skipRecords = 0;

            groupBy = false;
            groupByPath = null;

            orderBy = false;
            orderByPath = null;
            orderMethod = OrderMethod.Increasing;

            thenOrderBy = false;
            thenOrderByPath = null;
            thenOrderMethod = OrderMethod.Increasing;
        }

        /// <summary>
        /// Sets the same defaults as the parameterless constructor and passes the owning editable
        /// to the base; DefaultQuery uses this form with itself as the owner.
        /// </summary>
        public QueryData(IEditable inEditable) : base(inEditable)
        {
            name = null;
            comment = null;
            creationDate = DateTime.UtcNow;
            takeRecords = 100;
            skipRecords = 0;

            groupBy = false;
            groupByPath = null;

            orderBy = false;
            orderByPath = null;
            orderMethod = OrderMethod.Increasing;

            thenOrderBy = false;
            thenOrderByPath = null;
            thenOrderMethod = OrderMethod.Increasing;
        }

        /// <summary>
        /// Copies every field; the three path objects are shared with the source, not duplicated,
        /// and the creation time is kept rather than reset.
        /// </summary>
        public QueryData(QueryData inQueryData) : base(inQueryData)
        {
            name = inQueryData.name;
            comment = inQueryData.comment;
            creationDate = inQueryData.creationDate;
            takeRecords = inQueryData.takeRecords;
            skipRecords = inQueryData.skipRecords;

            groupBy = inQueryData.groupBy;
            groupByPath = inQueryData.groupByPath;

            orderBy = inQueryData.orderBy;
            orderByPath = inQueryData.orderByPath;
            orderMethod = inQueryData.orderMethod;

            thenOrderBy = inQueryData.thenOrderBy;
            thenOrderByPath = inQueryData.thenOrderByPath;
            thenOrderMethod = inQueryData.thenOrderMethod;
        }

        /// <summary>
        /// A null name gives a string that starts with a space, followed by the creation time
        /// formatted for the current culture.
        /// </summary>
        public override string ToString()
        {
            return name + " " + creationDate.ToString(CultureInfo.CurrentCulture);
        }
        
        /// <summary>
        /// A null or non-QueryData object is unequal; anything else goes on to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            QueryData other = obj as QueryData;

            if (other == null)
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable<QueryData> Members

        /// <summary>
        /// Compares field by field and stops at the first difference. Strings use current-culture
        /// rules, and the creation time is compared within a tolerance of 1 as EqualsWithTol
        /// defines it. Numbers, flags and methods are compared by value, and paths by reference, so
        /// two distinct path objects with the same identifier count as different.
        /// </summary>
        public bool Equals(QueryData other)
        {
            if (other == null)
                return false;

            if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
                return false;

            if (!creationDate.EqualsWithTol(other.creationDate, 1))
                return false;

            if (!string.Equals(comment, other.comment, StringComparison.CurrentCulture))
                return false;

            if (takeRecords != other.takeRecords)
                return false;

            if (skipRecords != other.skipRecords)
                return false;


            if (groupBy != other.groupBy)
                return false;

            if (!ReferenceEquals(groupByPath, other.groupByPath))
                return false;


            if (orderBy != other.orderBy)
                return false;

            if (!ReferenceEquals(orderByPath, other.orderByPath))
                return false;

            if (orderMethod != other.orderMethod)
                return false;


            if (thenOrderBy != other.thenOrderBy)
                return false;

            if (!ReferenceEquals(thenOrderByPath, other.thenOrderByPath))
                return false;

            if (thenOrderMethod != other.thenOrderMethod)
                return false;

            // The base part decides the result only when every field here matches.
            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        /// <summary>
        /// For each field that differs, by the same tests as Equals, assigns the other object's
        /// value through the public setter so change notifications fire. Returns true if at least
        /// one field was copied; a null or non-QueryData argument returns false.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            QueryData query = inOther as QueryData;

            if (query == null)
                return false;

            bool ret = false;

            if (!string.Equals(name, query.name, StringComparison.CurrentCulture))
            {
                Name = query.name;
                ret = true;
            }

            // Uses the same tolerance as Equals, so creation times that EqualsWithTol treats as
            // equal are left untouched.
            if (!creationDate.EqualsWithTol(query.creationDate, 1))
            {
                CreationDate = query.creationDate;
                ret = true;
            }

            if (!string.Equals(comment, query.comment, StringComparison.CurrentCulture))
            {
                Comment = query.comment;
                ret = true;
            }

            if (takeRecords != query.takeRecords)
            {
                TakeRecords = query.takeRecords;
                ret = true;
            }

            if (skipRecords != query.skipRecords)
            {
                SkipRecords = query.skipRecords;
                ret = true;
            }


            if (groupBy != query.groupBy)
            {
                GroupBy = query.groupBy;
                ret = true;
            }

            // Paths are copied by reference, so afterwards both objects share the same path
            // instance.
            if (!ReferenceEquals(groupByPath, query.groupByPath))
            {
                GroupByPath = query.groupByPath;
                ret = true;
            }


            if (orderBy != query.orderBy)
            {
                OrderBy = query.orderBy;
                ret = true;
            }

            if (!ReferenceEquals(orderByPath, query.orderByPath))
            {
                OrderByPath = query.orderByPath;
                ret = true;
            }

            if (orderMethod != query.orderMethod)
            {
                OrderMethod = query.orderMethod;
                ret = true;
            }


            if (thenOrderBy != query.thenOrderBy)
            {
                ThenOrderBy = query.thenOrderBy;
                ret = true;
            }

            if (!ReferenceEquals(thenOrderByPath, query.thenOrderByPath))
            {
                ThenOrderByPath = query.thenOrderByPath;
                ret = true;
            }

            if (thenOrderMethod != query.thenOrderMethod)
            {
                ThenOrderMethod = query.thenOrderMethod;
                ret = true;
            }

            return ret;
        }

        #endregion

        #region ITypeIdentified Members

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds an instance with no owner through the parameterless constructor and its
            // defaults.
            return () => { return new QueryData(); };
        }

        public override Type[] GetKnownTypes()
        {
            // OrderMethod is listed with QueryData because two of its properties are of that enum
            // type.
            return new Type[] { typeof(QueryData), typeof(OrderMethod) };
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Goes through the copy constructor, so the clone shares its path objects with this
        /// instance.
        /// </summary>
        public override object Clone()
        {
            return new QueryData(this);
        }

        #endregion

        #region IQueryData Members

        /// <summary>
        /// Returns false for the first unmet rule: grouping without a path, ordering without a
        /// path, secondary ordering without a path while primary ordering is on, or TakeRecords and
        /// SkipRecords both 0. For example, TakeRecords 0 with SkipRecords 5 passes, and
        /// ThenOrderBy true with no path passes while OrderBy is false.
        /// </summary>
        public bool CanRunQuery()
        {
            if (groupBy == true && groupByPath == null)
            {
                return false;
            }
            else if (orderBy == true && orderByPath == null)
            {
                return false;
            }
            else if (orderBy == true && thenOrderBy == true && thenOrderByPath == null)
            {
                return false;
            }
            else if (TakeRecords == 0 && SkipRecords == 0)
            {
                return false;
            }
            else
                return true;
        }

        #endregion
    }
}
