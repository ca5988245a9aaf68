/*
 * Command that opens an editing view for a single light, taken from LightCommandParameters.
 * CanExecute and Accept both re-check that the parameters hold a light, and CanExecute also
 * requires the light's own CanEdit. The view model is an EditLightViewModel over that light, and
 * Invoke passes control to the context's Edit step. Title, tooltip and speech text come from
 * resources, and the icon is looked up by name in the assembly that holds Stores.
 */
using System.Reflection;

using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry;
using GalriVo.Geometry.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Lights;

public sealed class EditLightCommand : SceneDocumentCommand {

  #region IActionInfo Members

  public override string Title {
    get {
      return Resources.Command_EditLightCommand_Title;
    }
  }

  public override string ToolTip {
    get {
      return Resources.Command_EditLightCommand_ToolTip;
    }
  }

  public override string Speech {
    get {
      return Resources.Command_EditLightCommand_Speech;
	}
  }

  public override string HelpId {
    get {
      // A fixed help-topic key, returned as a string.
      return "2BA96751-AF0D-4CFE-96FD-5B5A6D3951FA";
    }
  }

  public override string ImageResourceName {
    get {
      return "GalriVo.Base.Images.edit";
    }
  }

  public override Assembly ResourceAssembly {
    get {
      return typeof(Stores).Assembly;
    }
  }

  #endregion

  #region Constructors

  public EditLightCommand()
    : base(typeof(EditLightCommand).FullName, null) {
  }

  public EditLightCommand(EditLightCommand inEditLightCommand)
    : base(inEditLightCommand) {
  }
  #endregion

  public override CommandOptions Options {
    get {
      return CommandOptions.SetImageToMenuItem | CommandOptions.ShowInSettingsCommandBar | CommandOptions.SetTitleToCommandBarItem;
    }
  }

  public override ICommandParameters CreateParameters() {
    return new LightCommandParameters();
  }

  /// <summary>
  /// The cheap type and null checks run before the light's CanEdit and the base checks. A
  /// DefaultSunlight passes CanEdit.
  /// </summary>
  public override bool CanExecute(object? inParameter) {
    LightCommandParameters? lightCommandParameters = inParameter as LightCommandParameters;
    if (lightCommandParameters is null) return false;
    ILight? light = lightCommandParameters.Light;
    if (light is null) return false;
    if (!light.CanEdit()) return false;
    return base.CanExecute(inParameter);
  }

  /// <summary>
  /// Returns null instead of throwing when the original parameter is not a light, leaving the
  /// caller to handle the missing view model.
  /// </summary>
  protected override IViewModel? CreateViewModel(ICommandContext inContext) {
    LightCommandParameters? lightCommandParameters = inContext.OriginalParameter as LightCommandParameters;
    if (lightCommandParameters is null) return null;
    ILight? light = lightCommandParameters.Light;
    if (light is null) return null;
    return new EditLightViewModel<ILight>(Title, light);
  }

  protected override CommandReturns Invoke(ICommandContext inContext) {
    return inContext.Edit();
  }

  /// <summary>
  /// Any missing parameters or light turn into CommandReturns.Error before the base accept logic
  /// runs.
  /// </summary>
  public override CommandReturns Accept(ICommandContext inContext) {
    LightCommandParameters? lightCommandParameters = inContext.OriginalParameter as LightCommandParameters;
    if (lightCommandParameters is null) return CommandReturns.Error;
    ILight? light = lightCommandParameters.Light;
    if (light is null) return CommandReturns.Error;
    return base.Accept(inContext);
  }
}
