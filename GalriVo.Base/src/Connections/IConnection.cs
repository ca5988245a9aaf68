/*
 * Editable connection with parameters, exposing a localized name, connection string and member
 * data; Test and Open return success.
 */
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;

namespace GalriVo.Base.Connections
{
    public interface IConnection : IEditable, IParametersContainer
    {
        string LocalizedName { get; }
        string ConnectionString { get; }
        MemberData Member { get; set; }
        bool Test();
        bool Open();
    }
}
