/*
 * Grid layout settings for a visual: a column count starting at 1 and a row count starting at 0,
 * each declared with a minimum of 0 in its parameter attribute. Writes go through SetValue with a
 * callback that stores the field and raises a change notification; the constructors assign fields
 * directly, so they raise none. Equalise pulls differing counts from another instance through the
 * public setters. Equals compares both counts before the base state.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals.Layouts
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class GridLayoutData : ObjectInEditable, IEquatable<GridLayoutData>
    {
        private int columnsNumber;
        [IntegerParameterType(Name = "GridLayoutData_ColumnsNumber", ResourceType = typeof(Resources), Min = Minimum.EqualsOrSuperiorThan, MinValue = 0, Increment = 1)]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public int ColumnsNumber
        {
            get { return columnsNumber; }
            set
            {
                SetValue(columnsNumber, value, (v) => { columnsNumber = v; OnPropertyChanged("ColumnsNumber"); }, "ColumnsNumber");
            }
        }
        private int rowsNumber;
        [IntegerParameterType(Name = "GridLayoutData_RowsNumber", ResourceType = typeof(Resources), Min = Minimum.EqualsOrSuperiorThan, MinValue = 0, Increment = 1)]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public int RowsNumber
        {
            get { return rowsNumber; }
            set
            {
                SetValue(rowsNumber, value, (v) => { rowsNumber = v; OnPropertyChanged("RowsNumber"); }, "RowsNumber");
            }
        }

        #region Constructors 

        public GridLayoutData()
            : base()
        {
            // One column and zero rows; the editable constructor below uses the same defaults.
            this.columnsNumber = 1;
            this.rowsNumber = 0;
        }

        public GridLayoutData(IEditable inEditable)
            : base(inEditable)
        {
            this.columnsNumber = 1;
            this.rowsNumber = 0;
        }

        public GridLayoutData(GridLayoutData inGridLayoutData)
            : base(inGridLayoutData)
        {
            // Copies the raw fields, so the copy raises no change notification.
            this.columnsNumber = inGridLayoutData.columnsNumber;
            this.rowsNumber = inGridLayoutData.rowsNumber;
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        #region Object overrides
        public override string ToString()
        {
            // Only the column count is shown: 3 columns by 5 rows prints "3".
            return columnsNumber.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as GridLayoutData;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Equals Etc ...

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Invoked by name through KnownType; returns every type registered with the current
            // application context's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(GridLayoutData other)
        {
            if (other == null) return false;
            if (this.columnsNumber != other.columnsNumber) return false;
            if (this.rowsNumber != other.rowsNumber) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Each count is compared and, if it differs, copied through its setter. Example: this
        /// instance is 1x0 and the other is 2x0, so ColumnsNumber becomes 2, RowsNumber is left
        /// alone, and the method returns true. Identical counts, or an argument that is not a
        /// GridLayoutData, return false.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as GridLayoutData;
            if (other == null) return false;
            var ret = false;
            if (this.columnsNumber != other.columnsNumber)
            {
                ColumnsNumber = other.columnsNumber;
                ret = true;
            }
            if (this.rowsNumber != other.rowsNumber)
            {
                RowsNumber = other.rowsNumber;
                ret = true;
            }
            return ret;
        }

        private static readonly Guid TypeIdentifier = new Guid("5391DBAE-183C-4ABB-9F51-6632513C3891");
        public override Guid GetTypeIdentifier()
        {
            return GridLayoutData.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new GridLayoutData();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Ignores the reader and always returns null.
            return reader => null;
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(GridLayoutData) };
        }
        public override object Clone()
        {
            return new GridLayoutData(this);
        }

        #endregion
    }
}
