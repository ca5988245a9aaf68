/*
 * Signature for handlers of assembly changes, which receive the sending scene object and the event
 * arguments.
 */
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Assemblies {

    public delegate void AssemblyChangedEventHandler(
                                    ISceneObject inSender,
                                    AssemblyChangedEventArgs inE);
    
}
