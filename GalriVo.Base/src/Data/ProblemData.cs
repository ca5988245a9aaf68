/*
 * Holds a problem's title, description, attachments and contact email as an editable data object
 * that can be serialized, compared, synchronised and cloned. Each property stores into a private
 * field through SetValue, and its parameter-type attribute supplies a name and a prompt resource
 * key. Equals checks the four strings with current-culture rules before deferring to the base
 * class, while Equalise copies across only the differing fields and reports whether any were
 * copied. The remaining overrides give the base class a fixed type identifier, a factory for blank
 * instances and the list of known types.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// The serializer looks up known types by calling the static method named here.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ProblemData : ObjectInEditable, IProblemData, IEquatable<ProblemData>
    {
        /// <summary>
        /// Name and Prompt are keys into the Resources class rather than literal text.
        /// </summary>
        [StringParameterType( Name="ProblemData_Title", ResourceType=typeof(Resources), Prompt="ProblemData_Title_Prompt" )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Title
        {
            get { return title; }
            // The lambda given to SetValue does the store and raises the change notification.
            set { this.SetValue( title, value, (v) => { title = v; OnPropertyChanged("Title"); }, "Title" ); }
        }
        private string title;

        [StringParameterType( Name="ProblemData_Description", ResourceType=typeof(Resources), Prompt="ProblemData_Description_Prompt" )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Description
        {
            get { return description; }
            set { this.SetValue( description, value, (v) => { description = v; OnPropertyChanged("Description"); }, "Description" ); }
        }
        private string description;

        /// <summary>
        /// Attachments is typed for file paths but is held as a single string, not as a list.
        /// </summary>
        [PathsParameterType( Name="ProblemData_Attachments", ResourceType=typeof(Resources), PathType=PathType.File, Prompt="ProblemData_Attachments_Prompt" )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Attachments
        {
            get { return attachments; }
            set { this.SetValue( attachments, value, (v) => { attachments = v; OnPropertyChanged("Attachments"); }, "Attachments" ); }
        }
        private string attachments;

        /// <summary>
        /// A null Email is omitted from the serialized output because EmitDefaultValue is false.
        /// </summary>
        [EmailParameterType( Name="ProblemData_Email", ResourceType=typeof(Resources), Prompt="ProblemData_Email_Prompt" )]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Email
        {
            get { return email; }
            set { this.SetValue( email, value, (v) => { email = v; OnPropertyChanged("Email"); }, "Email" ); }
        }
        private string email;

        /// <summary>
        /// A new instance starts with all four fields null, matching their DefaultValue attributes.
        /// </summary>
        public ProblemData()
            : base()
        {
            this.title = null;
            this.description = null;
            this.attachments = null;
            this.email = null;
        }

        public ProblemData( IEditable inEditable )
            : base( inEditable )
        {
            this.title = null;
            this.description = null;
            this.attachments = null;
            this.email = null;
        }

        /// <summary>
        /// Base state is copied first by the base copy constructor, then the four strings.
        /// </summary>
        public ProblemData( ProblemData inProblemData )
            : base( inProblemData )
        {
            this.title = inProblemData.title;
            this.description = inProblemData.description;
            this.attachments = inProblemData.attachments;
            this.email = inProblemData.email;
        }

        public override string ToString()
        {
            // Returns the description rather than the title, and null when it is unset.
            return description;
        }

        public override bool Equals(object obj)
        {
            // A non-ProblemData argument becomes null here, so the result is false.
            return this.Equals( obj as ProblemData );
        }

        public override int GetHashCode()
        {
            // Based on object identity, so the hash stays fixed while properties change.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the serializer every type registered with the current application's
            // known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(ProblemData other)
        {
            if(other == null)
                return false;

            // Any differing field ends the check early; null matches only null.
            if (!string.Equals(title, other.title, StringComparison.CurrentCulture))
                return false;

            if( !string.Equals(description, other.description, StringComparison.CurrentCulture) )
                return false;

            if( !string.Equals(attachments, other.attachments, StringComparison.CurrentCulture) )
                return false;

            if( !string.Equals(email, other.email, StringComparison.CurrentCulture) )
                return false;

            // All four strings matched, so the base class makes the final decision.
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            // A null or differently typed argument changes nothing and returns false.
            var other = inOther as ProblemData;

            if( other == null )
                return false;

            bool changed = false;
            if(!string.Equals(title, other.title, StringComparison.CurrentCulture )) {
                // Uses the property setter so SetValue and OnPropertyChanged run for each copied
                // field.
                this.Title = other.title;
                changed = true;
            }

            if(!string.Equals(description, other.description, StringComparison.CurrentCulture )) {
                this.Description = other.description;
                changed = true;
            }

            if(!string.Equals(attachments, other.attachments, StringComparison.CurrentCulture )) {
                this.Attachments = other.attachments;
                changed = true;
            }

            if(!string.Equals(email, other.email, StringComparison.CurrentCulture )) {
                this.Email = other.email;
                changed = true;
            }

            // False means this instance already matched the other on all four fields.
            return changed;
        }

        /// <summary>
        /// The fixed identifier that GetTypeIdentifier returns for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("439E3B98-91A2-4B22-996F-F2CDF4336601");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds an empty instance through the parameterless constructor.
            return () => new ProblemData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ProblemData) };
        }

        public override object Clone()
        {
            // Clone delegates to the copy constructor, which copies both base state and the four
            // strings.
            return new ProblemData( this );
        }
    }
}
