/*
 * Displays titled progress between Open and Close, where Progress updates it, optionally with a
 * new title.
 */
using System;

namespace GalriVo.Core.UI
{
    public interface IProgressDisplayer
    {
        void Open(string inTitle);
        void Progress(Types.ProgressValue inProgressValue);
        void Progress(string inTitle, Types.ProgressValue inProgressValue);
        void Up(string inTitle);
        void Down();
        void Close();
    }
}
