/*
 * Holds a surface model's face sets in a list of a caller-chosen type; the list starts null rather
 * than empty.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public class IfcFaceBasedSurfaceModel<TIfcConnectedFaceSet> :
        IfcGeometricRepresentationItem
        where TIfcConnectedFaceSet : class
    {
        public List<TIfcConnectedFaceSet> FbsmFaces { get; set; }

        protected IfcFaceBasedSurfaceModel()
        {
            this.FbsmFaces = null;
        }
    }
}
