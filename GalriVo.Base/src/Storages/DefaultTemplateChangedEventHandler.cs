/*
 * Handler type with the usual pair of a sender and DefaultTemplateChangedEventArgs.
 */
using GalriVo.Core.RW;

namespace GalriVo.Base.Storages
{
    public delegate void DefaultTemplateChangedEventHandler(object inSender, DefaultTemplateChangedEventArgs inEventArgs);
}
