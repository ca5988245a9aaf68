/*
 * Abstract topological item owning a list of faces; ClosedShell derives from it.
 */
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    internal abstract class ConnectedFaceSet :
        TopologicalRepresentationItem
    {
        public List<Face> FaceList { get; set; }

        protected ConnectedFaceSet()
            : base()
        {
            // The capacity of 10 only presizes the list; any number of faces can still be added.
            FaceList = new List<Face>(10);
        }
    }
}
