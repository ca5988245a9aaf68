/*
 * Declares an editable manager of the current member session: connection and timeout flags,
 * message and tooltip text, sign in and out with IMemberData, persistence through Load and Save,
 * and a CurrentMemberChanged event. Each of these four actions reports success only as a bool.
 */
using System.Security.Cryptography;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Core.Attributes;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

namespace GalriVo.Base.Sessions
{
    public interface IMemberSessionManager : IEditable
    {
        MemberSession Current { get; }
        bool IsConnected { get; }

        bool IsTimeout { get; }

        string ConnectionMessage { get; }

        string ConnectionTooltip { get; }
        bool SignIn(IMemberData inMemberData);

        bool SignOut(IMemberData inMemberData);

        bool Load();

        bool Save();

        event CurrentMemberChangedEventHandler CurrentMemberChanged;
    }
}
