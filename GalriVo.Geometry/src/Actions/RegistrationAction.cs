/*
 * An undoable action that either registers a scene object with a scene or unregisters it,
 * depending on the flag given at construction. Executing performs that step, while unexecuting and
 * rejecting the sequence perform the opposite one, so the object returns to its earlier state.
 * Release drops both references, after which Validate returns false.
 */
using System;
using GalriVo.Base.Actions;
using Action = GalriVo.Base.Actions.Action;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Actions
{
  /// <summary>
  /// Registration or unregistration.
  /// </summary>
  public class RegistrationAction : Action
  {
    #region Fields

    private ISceneObject sceneObject;
    private IScene scene;
    /// <summary>
    /// True means executing registers and undoing unregisters; false swaps the two.
    /// </summary>
    private readonly bool register;

    #endregion

    #region Properties implementation

    /// <see cref="GalriVo.Base.Actions.Action.Editable"/>
    public override IEditable Editable { get { return this.sceneObject; } }

    /// <see cref="GalriVo.Base.Actions.Action.Kind"/>
    public override ActionKind Kind { get { return ActionKind.Replacement; } }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public RegistrationAction(ISceneObject inSceneObject, IScene inScene, bool inRegister)
    {
      this.sceneObject = inSceneObject;
      this.scene = inScene;
      this.register = inRegister;
    }

    /// <see cref="object.ToString()"/>
    public override string ToString()
    {
      // The scene object is formatted into the description the same way whichever direction the
      // flag selects.
      return String.Format(Resources.Action_Register_Descr_F1, this.sceneObject);
    }

    #endregion

    #region Methods

    /// <see cref="GalriVo.Base.Actions.Action.Validate()"/>
    protected override bool Validate()
    {
      if (this.sceneObject == null || this.scene == null)
        return false;
      return base.Validate();
    }

    /// <see cref="GalriVo.Base.Actions.Action.ExecuteAction(ISequence, object)"/>
    protected override bool ExecuteAction(ISequence inSequence, object inParameter)
    {
      // The parameter reaches Register as a HandleContext only if it is one; any other value, or
      // null, arrives as null.
      if (this.register)
        this.sceneObject.Register(this.scene, inParameter as HandleContext);
      else
        this.sceneObject.Unregister(this.scene);
      return base.ExecuteAction(inSequence, inParameter);
    }

    /// <see cref="GalriVo.Base.Actions.IAction.UnexecuteAction(ISequence, object)"/>
    protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
    {
      if (this.register)
        this.sceneObject.Unregister(this.scene);
      else
        this.sceneObject.Register(this.scene, inParameter as HandleContext);
      return base.UnexecuteAction(inSequence, inParameter);
    }

    /// <see cref="GalriVo.Base.Actions.IAction.RejectSequence(ISequence)"/>
    public override bool RejectSequence(ISequence inSequence)
    {
      // No parameter is available here, so re-registration uses HandleContext.Default.
      if (this.register)
        this.sceneObject.Unregister(this.scene);
      else
        this.sceneObject.Register(this.scene, Handles.HandleContext.Default);
      return base.RejectSequence(inSequence);
    }

    /// <see cref="GalriVo.Base.Actions.IAction.Release()"/>
    public override void Release()
    {
      // With both references cleared, Validate returns false from then on.
      this.sceneObject = null;
      this.scene = null;
    }

    #endregion
  }
}
