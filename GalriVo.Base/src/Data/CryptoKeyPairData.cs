/*
 * Holds an encrypted private key and a public key as two strings on an editable object, exposed as
 * bindable data-contract properties. Each setter hands SetValue a callback that stores the field
 * and raises PropertyChanged. Equals compares both strings ordinally before deferring to the base
 * class, while Equalise copies any differing string across through the setters and reports whether
 * anything changed. The type identifier, factory delegate and known-types list register the class
 * with the known-object machinery used for serialization.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CryptoKeyPairData : ObjectInEditable, ICryptoKeyPairData, IEquatable<CryptoKeyPairData>
    {
        /// <summary>
        /// Both fields start null, and a null value is left out of the data contract because
        /// EmitDefaultValue is false.
        /// </summary>
        private string encryptedPrivateKey;
        private string publicKey;

        [StringParameterType(ResourceType = typeof(Resources), Name = nameof(CryptoKeyPairData) + "_" + nameof(EncryptedPrivateKey))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string EncryptedPrivateKey
        {
            get { return encryptedPrivateKey; }
            // The store and the change notification live inside the callback, so SetValue decides
            // whether and when they run.
            set { this.SetValue(encryptedPrivateKey, value, (v) => { encryptedPrivateKey = v; OnPropertyChanged(nameof(EncryptedPrivateKey)); }, nameof(EncryptedPrivateKey)); }
        }
        [StringParameterType(ResourceType = typeof(Resources), Name = nameof(CryptoKeyPairData) + "_" + nameof(PublicKey))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string PublicKey
        {
            get { return publicKey; }
            set { this.SetValue(publicKey, value, (v) => { publicKey = v; OnPropertyChanged(nameof(PublicKey)); }, nameof(PublicKey)); }
        }

        public CryptoKeyPairData()
        {
            encryptedPrivateKey = null;
            publicKey = null;
        }

        public CryptoKeyPairData(IEditable inEditable) : base(inEditable)
        {
            this.encryptedPrivateKey = null;
            this.publicKey = null;
        }

        /// <summary>
        /// Copies from any implementation of the interface; the base default constructor runs here,
        /// so no inherited state is taken from the source.
        /// </summary>
        public CryptoKeyPairData(ICryptoKeyPairData inCryptoKeyPairData)
        {
            this.encryptedPrivateKey = inCryptoKeyPairData.EncryptedPrivateKey;
            this.publicKey = inCryptoKeyPairData.PublicKey;
        }

        /// <summary>
        /// Copy constructor used by Clone; the base copy constructor carries over the inherited
        /// state.
        /// </summary>
        public CryptoKeyPairData(CryptoKeyPairData inCryptoKeyPairData) : base(inCryptoKeyPairData)
        {
            this.encryptedPrivateKey = inCryptoKeyPairData.encryptedPrivateKey;
            this.publicKey = inCryptoKeyPairData.publicKey;
        }

        public override string ToString()
        {
            // Joins the two strings with one space; a null field contributes an empty string.
            return encryptedPrivateKey + " " + publicKey;
        }
        public override bool Equals(object obj) { return Equals(obj as CryptoKeyPairData); }
        /// <summary>
        /// The hash comes from the instance identity, not from the field values.
        /// </summary>
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        #region KnownObjects

        static readonly Guid TypeIdentifier = new Guid("86D87791-3C2B-4BEF-805C-D570538AA176");

        /// <summary>
        /// Only the KnownType attribute refers to this method, by name, so it is reached through
        /// reflection; it returns every type the known-object factory holds.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        public bool Equals(CryptoKeyPairData other)
        {
            if (other == null)
            {
                return false;
            }
            // Ordinal comparison, so case and culture matter, and two nulls compare equal.
            if (!string.Equals(encryptedPrivateKey, other.encryptedPrivateKey, StringComparison.Ordinal))
            {
                return false;
            }
            if (!string.Equals(publicKey, other.publicKey, StringComparison.Ordinal))
            {
                return false;
            }

            return base.Equals(other);
        }
        /// <summary>
        /// Writes through the public setters rather than the fields so that each copied value
        /// raises its notification; returns false for an argument of another type or when nothing
        /// differed.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            CryptoKeyPairData cryptoKeyPairData = inOther as CryptoKeyPairData;
            if (cryptoKeyPairData == null)
            {
                return false;
            }
            var result = false;
            if (!string.Equals(encryptedPrivateKey, cryptoKeyPairData.encryptedPrivateKey, StringComparison.Ordinal))
            {
                EncryptedPrivateKey = cryptoKeyPairData.encryptedPrivateKey;
                result = true;
            }
            if (!string.Equals(publicKey, cryptoKeyPairData.publicKey, StringComparison.Ordinal))
            {
                PublicKey = cryptoKeyPairData.publicKey;
                result = true;
            }

            return result;
        }
        public override Guid GetTypeIdentifier() { return TypeIdentifier; }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates a blank instance for the known-object machinery to fill.
            return new InstanciateKnownObjectDelegate(() =>
            {
                return new CryptoKeyPairData();
            });
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(CryptoKeyPairData) };
        }

        public override object Clone()
        {
            return new CryptoKeyPairData(this);
        }
    }
}
