/*
 * Data for a paragraph visual: one multi-line text value, null by default. Writes go through
 * SetValue with a callback that stores the text and raises the Text change notification; the
 * constructors assign the field directly. Equals and Equalise both compare text with the current
 * culture's rules, so they agree on what counts as different.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Visuals
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class ParagraphData : ObjectInEditable, IEquatable<ParagraphData>
    {
        private string text;
        [StringParameterType(Name = "ParagraphData_Text", ResourceType = typeof(Resources), MultiLines = true)]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Text
        {
            get { return text; }
            set
            {
                SetValue(text, value, (v) => { text = v; OnPropertyChanged("Text"); }, "Text");
            }
        }

        #region Constructors 

        public ParagraphData()
            : base()
        {
            this.text = null;
        }

        public ParagraphData(IEditable inEditable)
            : base(inEditable)
        {
            this.text = null;
        }

        public ParagraphData(ParagraphData inParagraphData)
            : base(inParagraphData)
        {
            this.text = inParagraphData.text;
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        #region Object overrides
        public override string ToString()
        {
            // Returns the raw text, which is null for a new instance.
            return text;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ParagraphData;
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
            // Called by name through KnownType to return every type registered with the current
            // application context's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(ParagraphData other)
        {
            if (other == null) return false;
            // Culture-aware comparison: two null texts match, but null and an empty string do not.
            if (!string.Equals(this.text, other.text, StringComparison.CurrentCulture)) return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as ParagraphData;
            if (other == null) return false;
            var ret = false;
            // Uses the same culture-aware test as Equals. Returns true only when the text differed
            // and was passed to the Text setter, and false for an equal text or an argument that
            // is not a ParagraphData.
            if (!string.Equals(this.text, other.text, StringComparison.CurrentCulture)) { 
                Text = other.text;
                ret = true;
            }
            return ret;
        }

        private static readonly Guid TypeIdentifier = new Guid("83B547E2-8F73-47E7-8CA0-69AF80CEF2A9");
        public override Guid GetTypeIdentifier()
        {
            return ParagraphData.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ParagraphData();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => null;
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ParagraphData) };
        }
        public override object Clone()
        {
            return new ParagraphData(this);
        }

        #endregion
    }
}
