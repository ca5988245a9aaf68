/*
 * Models a query as an editable object made of one QueryData, which holds its settings, and a list
 * of DefaultQueryCondition items. Both parts go through the IReader/IWriter pair in a fixed order:
 * base fields, then Data, then QueryConditions. The reader constructor and ReadRaw must stay in
 * step with WriteRaw. Copies take a clone of the QueryData but only copy the condition list, so
 * the conditions themselves are shared between a query and its copy. Equality compares the data,
 * then the conditions, then the base part, while the hash code stays tied to object identity.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Queries
{
    /// <summary>
    /// KnownType points DataContractSerializer at the static GetKnownType method, which supplies
    /// every type the known object factory returns.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class DefaultQuery : Editable, IQuery, IEquatable<DefaultQuery>
    {
        /// <summary>
        /// Fixed Guid handed out by GetTypeIdentifier for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("40FE5643-981E-47EB-9FEC-AC11ACB9E0B7");

        private QueryData data;

        [DataMember]
        public QueryData Data
        {
            get
            {
                return data;
            }
            set
            {
                // The old and new values go to SetValue; the lambda stores the new value and
                // reports the change under PropertyModifications.Data.
                this.SetValue(data, value, v => { data = v; OnPropertyChanged(nameof(Data), PropertyModifications.Data); }, nameof(Data), true);
            }
        }

        private List<DefaultQueryCondition> queryConditions;

        [DataMember]
        public List<DefaultQueryCondition> QueryConditions
        {
            get
            {
                return queryConditions;
            }
            set
            {
                this.SetValue(queryConditions, value, v => { queryConditions = v; OnPropertyChanged(nameof(QueryConditions), PropertyModifications.Data); }, nameof(QueryConditions), true);
            }
        }

        /// <summary>
        /// Reads the field on each call and returns that same list, seen as IQueryCondition through
        /// covariance rather than copied, so callers see later changes to its contents.
        /// </summary>
        public IEnumerable<IQueryCondition> QueryConditionsEnumerable
        {
            get
            {
                return queryConditions;
            }
        }
        
        public DefaultQuery()
        {
            // The query passes itself to QueryData, so the new data is tied to this editable; the
            // list capacity of 5 is only an initial size.
            data = new QueryData(this);
            queryConditions = new List<DefaultQueryCondition>(5);
        }

        /// <summary>
        /// Rebuilds a query from a reader once the base part has been read; the names Data and
        /// QueryConditions must match the ones WriteRaw uses.
        /// </summary>
        protected DefaultQuery(IReader inReader) : base(inReader)
        {
            data = inReader.ReadReadable<QueryData>(nameof(Data));
            queryConditions = inReader.ReadReadableList<DefaultQueryCondition>(nameof(QueryConditions));
        }

        public DefaultQuery(DefaultQuery inQuery) : this(inQuery, null)
        {

        }

        public DefaultQuery(DefaultQuery inQuery, CopyingInfos inInfos) : base(inQuery, inInfos)
        {
            // Data is cloned with the new query passed to Clone, while the new list holds the same
            // DefaultQueryCondition references as the source list.
            data = (QueryData)inQuery.data.Clone(this);
            queryConditions = new List<DefaultQueryCondition>(inQuery.queryConditions);
        }

        public override string ToString()
        {
            // The null-conditional leaves only the class name and a trailing space when data is
            // null.
            return LocalizedClassName + " " + data?.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DefaultQuery);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Fails at the first mismatch in this order: a null other, then QueryData field by field,
        /// then the conditions through ListEquals, and only then the base part.
        /// </summary>
        public bool Equals(DefaultQuery other)
        {
            if (other == null)
                return false;

            if (!data.Equals(other.data))
                return false;

            if (!queryConditions.ListEquals(other.queryConditions))
                return false;


            return base.Equals(other);
        }
        
        /// <summary>
        /// Brings this query's data and base part in line with another query and returns true if
        /// either reported a change; a null or non-DefaultQuery argument returns false with nothing
        /// changed.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            DefaultQuery otherQuery = inOther as DefaultQuery;

            if (otherQuery == null)
                return false;

            bool modified = false;
            
            modified |= data.Equalise(otherQuery.data);
            if (!queryConditions.ListEquals(otherQuery.queryConditions))
            {
                throw new NotImplementedException();
            }

            modified |= base.Equalise(otherQuery);

            return modified;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Both factory delegates build a DefaultQuery: this one with fresh defaults, the next one
        /// from a reader through the protected constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new DefaultQuery(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new DefaultQuery(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DefaultQuery) };
        }
        
        public override object Clone()
        {
            return new DefaultQuery(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new DefaultQuery(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, and the result of each writer call is added to ret;
            // ReadRaw and the reader constructor read back in this same order.
            long ret = base.WriteRaw(inWriter);

            ret += inWriter.WriteWritable(nameof(Data), data);
            ret += inWriter.WriteWritables(nameof(QueryConditions), queryConditions);

            return ret;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            data = inReader.ReadReadable<QueryData>(nameof(Data));
            queryConditions = inReader.ReadReadableList<DefaultQueryCondition>(nameof(QueryConditions));
        }

        public static string LocalizedClassName
        {
            get
            {
                return Base.Properties.Resources.Query_Query;
            }
        }

        protected override string GetToolTip()
        {
            return Data.ToString();
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.query";
        }

        #region IQueryDataProvider Members

        IQueryData IQueryDataProvider.Data
        {
            get
            {
                return Data;
            }
        }

        #endregion

        #region IHasViewModel Members

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<DefaultQuery>(this);
        }
        #endregion

    }
}
