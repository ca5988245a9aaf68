/*
 * Macro action form of the fixed constraint, holding the fixed group as a Guid instead of an
 * IConstrainable object.
 */
using System;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Scenes;


namespace GalriVo.Geometry.Constraints
{
	public interface IFixedConstraintMacroAction : IConstraintMacroAction
	{
		Guid FixedRigidGroupIdentifier { get; set; }
	}
}
