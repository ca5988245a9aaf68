using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Options {
    /// <summary>
    /// En-tête d'options
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class OptionsHeader : SerializationHeader<IOptions>, IEquatable<OptionsHeader> {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public OptionsHeader() {
        }

        /// <summary>
        /// Constructor with options
        /// </summary>
        /// <param name="inOptions">Options</param>
        public OptionsHeader(IOptions inOptions)
            : base(inOptions) {
        }

        /// <summary>
        /// Constructor with reader
        /// </summary>
        /// <param name="inReader">Reader to read datas</param>
        protected OptionsHeader(IReader inReader)
            : base(inReader) {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inOptionsHeader">Object to be copied</param>
        public OptionsHeader(OptionsHeader inOptionsHeader)
            : base(inOptionsHeader) {
        }
        #endregion
        #region IEquatable<OptionsHeader> Membres

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public override bool Equals(object obj) {
            // Null or another type yields false before the typed overload is called.
            OptionsHeader aOther = obj as OptionsHeader;
            if(aOther == null) {
                return false;
            }

            return Equals(aOther);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object</returns>
        public override int GetHashCode() {
            // The hash is identity-based and does not follow the values compared by Equals.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(OptionsHeader other) {
            // Equality is decided by the serialization header base.
            return base.Equals(other);
        }
        #endregion

        #region ISerializable Membres

        /// <summary>
        /// Gets all known datacontract types
        /// </summary>
        /// <returns>Types</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType() {
            // The known types come from the application context factory, which must be initialised
            // first.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
        #region IKnownDataSerializable Membres

        /// <summary>
        /// Gets the type identifier
        /// </summary>
        /// <returns>Type identifier</returns>
        public override Guid GetTypeIdentifier() {
            // This GUID tags the header in saved data. Changing it breaks reading of existing
            // files.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate to call to instanciate a new duplicate from this template
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // Blank headers are built with the parameterless constructor and describe no options.
            return () => new OptionsHeader();
        }

        /// <summary>
        /// Gets the delegate to call to instanciate a new duplicate from this template
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            // The reader path runs the protected constructor, which leaves all reading to the
            // base.
            return reader => new OptionsHeader(reader);
        }

        /// <summary>
        /// Gets the known types
        /// </summary>
        public override Type[] GetKnownTypes() {
            return new Type[]
                       {
                           typeof (OptionsHeader)
                       };
        }
        #endregion
        #region ICloneable Membres

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone() {
            // A clone copies through the base copy constructor only.
            return new OptionsHeader(this);
        }
        #endregion
        #region Private Members

        /// <summary>
        /// Type identifier
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("EAC73A79-E51E-4BB1-BDDA-5F872846E41C");
        #endregion
    }
}
