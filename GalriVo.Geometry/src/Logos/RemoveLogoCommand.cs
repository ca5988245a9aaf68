/*
 * Removes one logo from the current scene document. It takes the logo from LogoCommandParameters
 * and allows the command only when the logo's CanDelete agrees. Invoke resolves the logo, the
 * current document as a scene document and its scene, records a RemoveLogoMacroAction when a macro
 * is being recorded, then deselects and removes the logo. Replaying that action looks the logo up
 * again by its stored scene object identifier in the current scene and removes it the same way. If
 * any piece is missing, the replay ends quietly.
 */
using System.Reflection;
using System.Threading.Tasks;

using GalriVo.Geometry;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Documents;
using GalriVo.Base.Commands;
using GalriVo.Base.Macros;
using GalriVo.Base;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Logos;

public sealed class RemoveLogoCommand : SceneDocumentCommand {

  #region IActionInfo Members

  public override string Title {
    get {
      return Resources.Command_RemoveLogoCommand_Title;
    }
  }

  public override string ToolTip {
    get {
      return Resources.Command_RemoveLogoCommand_ToolTip;
    }
  }

  public override string Speech {
    get {
      return Resources.Command_RemoveLogoCommand_Speech;
	}
  }

  public override string ImageResourceName {
    get {
      return "GalriVo.Base.Images.remove";
    }
  }

  public override Assembly ResourceAssembly {
    get {
      return typeof(Stores).Assembly;
    }
  }

  #endregion

  #region Constructors

  public RemoveLogoCommand()
    : base(typeof(RemoveLogoCommand).FullName, null) {
  }

  public RemoveLogoCommand(RemoveLogoCommand inRemoveLogoCommand)
    : base(inRemoveLogoCommand) {
  }
  #endregion

  public override CommandOptions Options {
    get {
      return CommandOptions.NoPreview | CommandOptions.ShowInSettingsCommandBar | CommandOptions.SetImageToMenuItem;
    }
  }

  protected override string GetSoftwareFeature() {
    return "SceneModification";
  }

  public override ICommandParameters CreateParameters() {
    return new LogoCommandParameters();
  }

  public override bool CanExecute(object? inParameter) {
    LogoCommandParameters? logoCommandParameters = inParameter as LogoCommandParameters;
    if (logoCommandParameters is null) return false;
    ILogo? logoShape = logoCommandParameters.Logo;
    if (logoShape is null) return false;
    if (!logoShape.CanDelete()) return false;
		return base.CanExecute(inParameter);
  }

  protected override CommandReturns Invoke(ICommandContext inContext) {
    LogoCommandParameters? logoCommandParameters = inContext.OriginalParameter as LogoCommandParameters;
    if (logoCommandParameters is null) return CommandReturns.Error;
		ILogo? logoShape = logoCommandParameters.Logo;
    if (logoShape is null) return CommandReturns.Error;
		// The scene comes from whichever document is current, not from the parameters.
		if (DocumentsStore.Current.CurrentDocument is not ISceneDocument lSceneDocument) return CommandReturns.Error;
		IScene? lScene = lSceneDocument.Scene;
		if (lScene is null) return CommandReturns.Error;
    // The action is recorded before the removal and keeps the logo's identifier, which replay
    // later uses to find the logo.
    if (inContext.Macro is not null)
      inContext.Macro.Actions.Add(new RemoveLogoMacroAction(logoShape));
    DoRemoveLogo(lScene, logoShape);
    return CommandReturns.Ok;
  }

  protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction) {
    // Each failed check returns a completed task rather than an error, so replay skips an action
    // it cannot apply.
    if (inAction is not RemoveLogoMacroAction lMacroAction) return Task.CompletedTask;
		if (DocumentsStore.Current.CurrentDocument is not ISceneDocument lSceneDocument) return Task.CompletedTask;
		IScene? lScene = lSceneDocument.Scene;
		if (lScene is null) return Task.CompletedTask;
		ILogo? lLogoShape;
    // The lookup uses the identifier saved in the macro action, so replay acts on whichever logo
    // in the current scene carries that identifier.
    if (!lSceneDocument.Scene.TryGetIdentifiable(lMacroAction.SceneObjectIdentifier, out lLogoShape)) return Task.CompletedTask;
    if (lLogoShape is null) return Task.CompletedTask;
    DoRemoveLogo(lScene, lLogoShape);
    return Task.CompletedTask;
  }

  /// <summary>
  /// Shared by Invoke and macro replay, so both deselect and then remove in the same order.
  /// </summary>
  private static void DoRemoveLogo(IScene inScene, ILogo inLogo) {
    inLogo.IsSelected = false;
    inScene.RemoveLogo(inLogo, true);
  }
}
