/*
 * Macro record of a logo removal. It holds the logo's scene object identifier through its base
 * class so that RemoveLogoCommand can find the logo again on replay. The type identifier, factory
 * delegates, known-type list and constructors let the action be stored, read back and copied.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Context;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Logos;

[DataContract]
[KnownType("GetKnownType")]
public sealed class RemoveLogoMacroAction : SceneObjectIdentifierMacroAction<ILogo>, IEquatable<RemoveLogoMacroAction> {
	private static readonly Guid TypeIdentifier = new Guid("27BA3589-82DF-41BC-A152-7EC310B43AA0");
	public RemoveLogoMacroAction() {
	}
	public RemoveLogoMacroAction(ILogo inLogoShape) : base(inLogoShape) {
	}
	private RemoveLogoMacroAction(IReader inReader) : base(inReader) {
	}
	/// <summary>
	/// Copies with null copying infos, the same path Clone takes.
	/// </summary>
	public RemoveLogoMacroAction(RemoveLogoMacroAction inRemoveLogoShapeMacroAction) : this(inRemoveLogoShapeMacroAction, null) {
	}
	public RemoveLogoMacroAction(RemoveLogoMacroAction inRemoveLogoShapeMacroAction, CopyingInfos inInfos) : base(inRemoveLogoShapeMacroAction, inInfos) {
	}
	public override string ToString() {
		return "RemoveLogoMacroAction";
	}
	public override bool Equals(object obj) {
		return Equals(obj as RemoveLogoMacroAction);
	}
	/// <summary>
	/// The hash is the runtime's identity hash for this instance, independent of the stored
	/// identifier.
	/// </summary>
	public override int GetHashCode() {
		return RuntimeHelpers.GetHashCode(this);
	}
	/// <summary>
	/// Named by the KnownType attribute, it reports every type the known-object factory holds, so
	/// data-contract serialization can resolve any of them.
	/// </summary>
	[Preserve]
	private static IEnumerable<Type> GetKnownType() {
		return ApplicationContext.Current.KnownObjectFactory.GetAll();
	}
	public bool Equals(RemoveLogoMacroAction other) {
		if (other is null) return false;
		return base.Equals(other);
	}
	public override Guid GetTypeIdentifier() {
		return TypeIdentifier;
	}
	public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
		return () => new RemoveLogoMacroAction();
	}
	public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
		return reader => new RemoveLogoMacroAction(reader);
	}
	public override Type[] GetKnownTypes() {
		return [typeof(RemoveLogoMacroAction)];
	}
	public override object Clone() {
		return new RemoveLogoMacroAction(this);
	}
	public override object Copy(CopyingInfos inInfos) {
		return new RemoveLogoMacroAction(this, inInfos);
	}
}
