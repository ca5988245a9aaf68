/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Ifc.Items
{
    /// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctopologyresource/lexical/ifcclosedshell.htm"/>
    public class IfcClosedShell<TIfcFace> : IfcConnectedFaceSet<TIfcFace>
        where TIfcFace : class
    {
        /// <summary>
        /// Adds no members or setup of its own, so a new closed shell is just the base connected
        /// face set, starting with an empty CfsFaces list of capacity 10.
        /// </summary>
        public IfcClosedShell()
        { }
    }
}
