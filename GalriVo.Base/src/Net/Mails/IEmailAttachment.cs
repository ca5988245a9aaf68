/*
 * Exposes one mail attachment read-only: its name, media type and subtype, and content as a
 * stream; attachments are disposable, so callers dispose them when done.
 */
using GalriVo.Base.Parameters;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using System;
using System.IO;

namespace GalriVo.Base.Net.Mails
{
    public interface IEmailAttachment : IDisposable
    {
        string Name { get; }
        string MediaType { get; }
        string MediaSubType { get; }
        Stream Content { get; }
    }
}
