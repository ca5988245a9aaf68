using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Connections
{
    /// <summary>
    /// Abstract base implementation of <see cref="IConnection"/>
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class Connection : Editable, IConnection
    {
        #region Fields

        /// <summary>
        /// The member data used for the connection.
        /// </summary>
        protected MemberData member;

        #endregion

        #region Properties

        /// <inheritdoc />
        protected abstract string GetLocalizedName();

        /// <inheritdoc />
        public string LocalizedName => GetLocalizedName();

        /// <summary>
        /// Gets or sets the used <see cref="IMember"/>.
        /// </summary>
        public MemberData Member
        {
            get
            {
                // When no member is set, the current application member is converted on every read
                // and not stored, so the value follows later changes of the current member.
                var member = this.member;
                if (member == null)
                {
                    if(Context.ApplicationContext.Current.CurrentMember == null)
                    {
                        // With no stored member and no current member, the result is null.
                        return null;
                    }

                    member = Context.ApplicationContext.Current.CurrentMember.Convert();
                }

                return member;
            }
            set
            {
                // Assigning null brings back the fallback to the current member.
                this.member = value;
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="Connection"/>.
        /// </summary>
        protected Connection()
        {
            // A null member means the connection uses the application's current member.
            this.member = null;
        }
        /// <summary>
        /// Creates a new instance of <see cref="Connection"/>.
        /// </summary>
        /// <param name="inHelper">The <see cref="IConnectionHelper"/> used.</param>
        protected Connection(IConnectionHelper inHelper)
        {
            this.member = null;
        }
        /// <summary>
        /// Creates a new instance of <see cref="Connection"/>.
        /// </summary>
        /// <param name="inMemberData">The <see cref="MemberData"/> to use.</param>
        protected Connection(MemberData inMemberData)
        {
            this.member = inMemberData;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inConnection">Original instance.</param>
        /// <param name="inInfos"><see cref="CopyingInfos"/> instance. Contains informations about the current copy.</param>
        protected Connection(Connection inConnection, CopyingInfos inInfos) : base(inConnection, inInfos)
        {
            // The copy shares the same MemberData instance as the original.
            this.member = inConnection.member;
        }

        #endregion

        #region Methods

        #region Public

        /// <inheritdoc />
        public static bool IsSameAs(object objA, object objB)
        {
            // Two nulls count as the same; exactly one null does not.
            if (objA == null && objB == null)
            {
                return true;
            }

            if (objA == null || objB == null)
            {
                return false;
            }

            Connection connection = objA as Connection;

            // objA must be a Connection; its virtual IsSameAs then decides, so the override of
            // objA's type applies.
            if (connection == null)
            {
                return false;
            }

            return connection.IsSameAs(objB);
        }

        /// <inheritdoc />
        public virtual bool IsSameAs(object obj)
        {
            Connection other = obj as Connection;

            if (other == null)
            {
                return false;
            }

            // The stored field is compared, not Member, so a connection that falls back to the
            // current member differs from one given that member explicitly.
            if (this.member == null && other.member != null)
            {
                return false;
            }

            if (this.member != null && other.member == null)
            {
                return false;
            }
            // Beyond both being null, sameness rests on MemberData.Equals.
            if (this.member != null && !this.member.Equals(other.member))
            {
                return false;
            }
            
            return true;
        }

        #endregion

        #region Protected

        /// <inheritdoc />
        protected abstract string GetConnectionString();

        /// <summary>
        /// Gets the connection string for the connection.
        /// </summary>
        public string ConnectionString => GetConnectionString();

        #endregion

        #region IConnection

        /// <summary>
        /// Tests the connection; each kind of connection does it its own way.
        /// </summary>
        public abstract bool Test();

        /// <summary>
        /// Opens the connection; each kind of connection does it its own way.
        /// </summary>
        public abstract bool Open();

        #endregion

        #endregion

        #region Cloneable

        #region IEqualisable

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            var other = inOther as Connection;
            if (other == null)
            {
                return false;
            }

            bool changed = false;

            // Members are equalised only when both sides have one; a null member on either side is
            // left as is and does not count as a change.
            if (this.member != null && other.member != null)
            {
                changed |= this.member.Equalise(other.member);
            }

            // Non-short-circuit |= lets base.Equalise run even when the member already changed.
            changed |= base.Equalise(other);
            return changed;
        }

        #endregion

        #region Displayable

        /// <inheritdoc />
        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<Connection>(this);
        }

        #endregion

        #region KnownObject

        /// <summary>
        /// Method used for serialization of child objects.
        /// </summary>
        /// <remarks>
        /// Do not use, this method is used by serializing assembly.
        /// </remarks>
        /// <returns>Returns all the know types.</returns>
        [Attributes.Preserve]
        static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // Found by name through KnownType on the class; this needs ApplicationContext.Current
            // to be set.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc />
        public override System.Type[] GetKnownTypes()
        {
            return new System.Type[] { typeof(Connection) };
        }

        #endregion

        #endregion
    }
}
