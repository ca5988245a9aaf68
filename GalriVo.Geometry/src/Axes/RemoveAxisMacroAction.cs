using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Axes
{
    /// <summary>
    /// A macro action to remove an axis.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemoveAxisMacroAction : SceneObjectIdentifierMacroAction<IAxisReferenceable>, IEquatable<RemoveAxisMacroAction>
    {

		#region [-Constructors-]

		/// <summary>
		/// Initializes a new instance of the RemoveAxisMacroAction class.
		/// </summary>
		public RemoveAxisMacroAction()
		{

		}

		/// <summary>
		/// A constructor
		/// </summary> 
		/// <param name="inAxis">The axis scene object that will be removed.</param>
		public RemoveAxisMacroAction(IAxisReferenceable inAxis)
			: base(inAxis)
		{

		}

		/// <summary>
		/// A constructor by a reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		private RemoveAxisMacroAction(IReader inReader)
			: base(inReader)
		{ }

		/// <summary>
		/// A constructor that makes a copy of some object.
		/// </summary>
		/// <param name="inRemoveAxisMacroAction">The object to copy</param>
		public RemoveAxisMacroAction(RemoveAxisMacroAction inRemoveAxisMacroAction)
			: this(inRemoveAxisMacroAction, null)
		{

		}

		/// <summary>
		/// A constructor that makes a copy of some object.
		/// </summary>
		/// <param name="inRemoveAxisMacroAction">The object to copy</param>
		/// <param name="inInfos">Some infos on the copying process.</param>
		public RemoveAxisMacroAction(RemoveAxisMacroAction inRemoveAxisMacroAction, CopyingInfos inInfos)
			: base(inRemoveAxisMacroAction, inInfos)
		{

		}
		#endregion

		#region [-Object overrides-]

		/// <summary>
		/// String representation.
		/// </summary>
		/// <returns>String representation</returns>
		public override string ToString()
		{
			// Returns a fixed name, so every removal action prints the same text whatever axis it
			// targets.
			return "RemoveAxisMacroAction";
		}
		#endregion

		#region [-Equality members-]

		/// <summary>
		/// Determines whether the current instance equals another one.
		/// Must be overriden.
		/// </summary>
		/// <param name="obj">The other object.</param>
		/// <returns>A boolean object indicating whether the two objects are equals</returns>
		public override bool Equals(object obj)
		{
			return this.Equals(obj as RemoveAxisMacroAction);
		}

		/// <summary>
		/// Gets the hashcode of the object.
		/// </summary>
		/// <returns>The hashcode of the object.</returns>
		public override int GetHashCode()
		{
			// The hash comes from the base, matching Equals, which also adds nothing beyond the
			// base.
			return base.GetHashCode();
		}
		#endregion

        #region [-IContainsReference-]

        /// <summary>
        /// Gets the list of the references that this editable contains.
        /// </summary>
        /// <returns>The references</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Yields exactly the base references; this type adds no references of its own.
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
        }
        #endregion

		#region [-IKnownObject-]
		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region [-IWritable-]

		/// <summary>
		/// The identifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("D42938B9-4A1B-44B6-9E4C-7C83E5B23F0C");

		/// <summary>
		/// Returns the identifier associated with this type.
		/// </summary>
		/// <returns>The identifier associated with this type.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}
    #endregion

    #region [-IReferenceable-]

    /// <summary>
    /// Gets the delegate to instanciate a known object
    /// </summary>
    /// <returns>The delegate</returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => { return new RemoveAxisMacroAction(); };
		}

		/// <summary>
		/// Gets the delegate to instanciate a known object with a reader
		/// </summary>
		/// <returns>The delegate</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The reader constructor is private, so loading from saved data goes through this
			// delegate.
			return (reader) => { return new RemoveAxisMacroAction(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(RemoveAxisMacroAction) };
		}

		/// <summary>
		/// Makes a copy of the current object
		/// </summary>
		/// <returns>A copy of the current object</returns>
		public override object Clone()
		{
			return new RemoveAxisMacroAction(this);
		}

		/// <summary>
		/// Makes a copy of the current object
		/// </summary>
		/// <param name="inInfos">Some infos on the copying process.</param>
		/// <returns>A copy of the current object</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new RemoveAxisMacroAction(this, inInfos);
		}

		/// <summary>
		/// Determines whether the current instance equals another one
		/// </summary>
		/// <param name="other">The other object</param>
		/// <returns>
		/// A boolean value indicating whether the object are equals
		/// </returns>        
		public bool Equals(RemoveAxisMacroAction other)
		{
			if (other == null)
				return false;

			// Apart from the type check, equality depends only on the base, which holds the
			// identifier of the axis to remove.
			return base.Equals(other);
		}
		#endregion
    }
}
