using System;
using System.Text;

namespace GalriVo.Base.Nfc
{
    public class MifareNfcTag : NfcTag, IEquatable<MifareNfcTag>
    {
        public MifareNfcTagType Type;

        public string TypeDescr;

        public int       TlvType;
        public string    Infos;

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append("Id : \t\t");
            str.Append(this.Id);
            str.Append("\n");
            str.Append("MifareTagType : \t");
            str.Append(this.Type);
            str.Append("\n");
            str.Append("Type description : \t");
            str.Append(this.TypeDescr);
            str.Append("\n");
            str.Append("Tlv type : \t\t");
            str.Append(this.TlvType);
            str.Append("\n");
            str.Append("Informations : \t");
            str.Append(this.Infos);
            str.Append("\n");

            return str.ToString();
        }

        #region Overrides of Object

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to MifareNfcTag return false.
            MifareNfcTag other = obj as MifareNfcTag;
            // Casts to object so the null test uses reference comparison.
            if (other == null)
            {
                return false;
            }

            // Return true if the fields match:
            return this.Equals(other);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Hash code combines the same fields that Equals compares.
            unchecked
            {
                object id = this.Id;
                int hash = 17;
                hash = hash * 31 + (id == null ? 0 : id.GetHashCode());
                hash = hash * 31 + this.Type.GetHashCode();
                hash = hash * 31 + this.TlvType;
                hash = hash * 31 + (this.Infos == null ? 0 : this.Infos.GetHashCode());
                return hash;
            }
        }

        #endregion

        #region Implementation of IEquatable<MifareNfcTag>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(MifareNfcTag other)
        {
            // Equal only when Id, Type, TlvType and Infos all match; TypeDescr is not compared.
            if (this.Id != other.Id)
            {
                return false;
            }

            if (this.Type != other.Type)
            {
                return false;
            }

            if (this.TlvType != other.TlvType)
            {
                return false;
            }

            // Infos is compared as strings; a null Infos only equals another null Infos.
            if (!string.Equals(this.Infos, other.Infos))
            {
                return false;
            }

            return true;
        }

        #endregion

    }
}
