/*
 * Abstract base for the actions a Macro records. Its defaults report no file and no writer
 * options, which Macro combines across its actions when deciding ContainsFile and when saving.
 * Equality is left to the base class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Macros
{
	[DataContract]
	[KnownType( "GetKnownType" )]
	public abstract class MacroAction : Referenceable, IMacroAction, IEquatable<MacroAction>
	{
		/// <summary>
		/// Macro.ContainsFile returns true as soon as any one action reports true, so overriding
		/// this marks the whole macro as holding a file.
		/// </summary>
		public virtual bool ContainsFile
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Macro ORs these flags over all actions before saving, so None adds nothing to the file's
		/// options.
		/// </summary>
		public virtual WriterOptions WriterOptions
		{
			get
			{
				return WriterOptions.None;
			}
		}

		#region Constructor

		protected MacroAction()
		{
		}

		protected MacroAction( IReader inReader )
			: base( inReader )
		{
		}

		protected MacroAction( MacroAction inMacroAction )
			: this( inMacroAction, null )
		{
		}

		protected MacroAction( MacroAction inMacroAction, CopyingInfos inInfos )
			: base( inMacroAction, inInfos )
		{
		}

		#endregion

		#region Equality Members

		public override bool Equals( object obj )
		{
			return this.Equals( obj as MacroAction );
		}

		/// <summary>
		/// Hash is per instance, whatever Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode( this );
		}

		#endregion

		#region IEquatable

		/// <summary>
		/// This level adds no members of its own, so equality is decided by the base class;
		/// subclasses wanting content equality must supply their own comparison.
		/// </summary>
		public bool Equals( MacroAction other )
		{
			if( other == null )
			{
				return false;
			}

			return base.Equals( other );
		}

		#endregion

		/// <summary>
		/// The KnownType attribute names this method, so the serializer calls it to learn every
		/// registered type.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
	}
}
