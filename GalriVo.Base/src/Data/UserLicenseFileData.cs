/*
 * Holds one user license file record (file name, creation date and raw byte content) as an
 * editable object with change notifications raised through SetValue. The constructors keep the
 * content non-null by substituting an empty array, and the copy constructors clone the source
 * array so the two objects do not share bytes. Equals and Equalise compare the name by culture,
 * the date through EqualsWithTol with a 0.001 tolerance, and the content byte by byte. Equalise
 * then copies any differing values through the setters and reports whether anything changed. The
 * known-object members supply the type identifier and a factory for blank instances.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Licenses;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// POD for user's license file.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class UserLicenseFileData : ObjectInEditable, IUserLicenseFileData
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this type.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("D4646898-B33A-4D15-8F44-2DFD42C89932");

        private string name;
        /// <summary>
        /// Name of the file
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserLicenseFileData_Name),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string Name
        {
            get { return name; }
            set { this.SetValue(name, value, v => { name = v; OnPropertyChanged("Name"); }, "Name"); }
        }

        /// <summary>
        /// DateTime.MinValue is the type's default, so with EmitDefaultValue = false an unset date
        /// is not written.
        /// </summary>
        private DateTime creationDate;
        /// <summary>
        /// Date of creation.
        /// </summary>
        [DateTimeParameterType(Name = nameof(Properties.Resources.UserLicenseFileData_CreationDate),
                               ResourceType = typeof(Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public DateTime CreationDate
        {
            get { return creationDate; }
            set { this.SetValue(creationDate, value, v => { creationDate = v; OnPropertyChanged("CreationDate"); }, "CreationDate"); }
        }


        /// <summary>
        /// Serialized under its property name with defaults emitted, and carries no parameter-type
        /// attribute, unlike Name and CreationDate.
        /// </summary>
        private byte[] file;
        /// <summary>
        /// Content of the archive or file.
        /// No need to show this on the UI.
        /// </summary>
        [DataMember]
        public byte[] File
        {
            get { return file; }
            set { this.SetValue(file, value, v => { file = v; OnPropertyChanged("File"); }, "File"); }
        }

        #region Constructors

        /// <summary>
        /// Ctr.
        /// </summary>
        public UserLicenseFileData()
        {
            name = null;
            creationDate = DateTime.MinValue;
            // An empty array rather than null, so File starts out non-null.
            file = new byte[0];
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inEditable"></param>
        public UserLicenseFileData(IEditable inEditable)
            : base(inEditable)
        {
            name = null;
            creationDate = DateTime.MinValue;
            file = new byte[0];
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inLicenseFileData"></param>
        public UserLicenseFileData(IUserLicenseFileData inLicenseFileData)
        {
            name = inLicenseFileData.Name;
            creationDate = inLicenseFileData.CreationDate;
            // Cloning a byte array copies every byte, so later writes to the source do not reach
            // this copy; a null source becomes an empty array.
            file = (inLicenseFileData.File != null) ? (byte[])inLicenseFileData.File.Clone() : new byte[0];
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inLicenseFileData"></param>
        public UserLicenseFileData(UserLicenseFileData inLicenseFileData)
            : base(inLicenseFileData)
        {
            name = inLicenseFileData.name;
            creationDate = inLicenseFileData.creationDate;
            // Same independent copy for the concrete type, after the base copy constructor has
            // copied base state.
            file = (inLicenseFileData.file != null) ? (byte[])inLicenseFileData.file.Clone() : new byte[0];
        }
        #endregion

        public override string ToString()
        {
            // Calling ToString on a byte array gives its type name, not its content; a null array
            // gives empty text.
            return name + " " + file?.ToString() + " " + creationDate.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserLicenseFileData);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #region Static methods

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IEquatable<UserLicenseFileData> Members

        public bool Equals(UserLicenseFileData other)
        {
            if (other == null) { return false; }

            if (!string.Equals(name, other.name, StringComparison.CurrentCulture)) { return false; }
            // Dates are compared through EqualsWithTol with tolerance 0.001 rather than exactly.
            if (!creationDate.EqualsWithTol(other.creationDate, 0.001)) { return false; }
            // Compares the arrays element by element, so two different arrays holding the same
            // bytes are equal.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(file, other.file)) { return false; }

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        public override bool Equalise(Object inOther)
        {
            UserLicenseFileData otherObj = inOther as UserLicenseFileData;
            if (otherObj == null) { return false; }

            bool hasDiverged = false;

            if (!string.Equals(name, otherObj.name, StringComparison.CurrentCulture)) { Name = otherObj.name; hasDiverged = true; }
            if (!creationDate.EqualsWithTol(otherObj.creationDate, 0.001)) { CreationDate = otherObj.creationDate; hasDiverged = true; }
            // Assigns the other object's array itself, not a clone, so both objects then hold the
            // same array.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(file, otherObj.file)) { File = otherObj.file; hasDiverged = true; }

            return hasDiverged;
        }


        #endregion

        #region IKnownObject Members

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces a blank instance with an empty byte array.
            return () => new UserLicenseFileData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(UserLicenseFileData) };
        }
        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Builds the copy through the concrete copy constructor, so base state and a cloned
            // byte array are included.
            return new UserLicenseFileData(this);
        }
        #endregion
    }
}
