/*
 * Writes a PNG QR code beside a given storage file, encoding a file URI built from that file's
 * full path. CanExecute accepts only an IStorageFile parameter before deferring to the base
 * checks. Invoke checks the context's parameter again and finds a QR writer helper in the
 * application context. It then opens the output stream, writes the image and disposes the stream
 * on every path. Problems found before writing return Error, and exceptions thrown while writing
 * are logged and return Exception.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Helpers;
using System;
using System.IO;
using System.Reflection;

namespace GalriVo.Base.Commands
{
  /// <summary>
  /// Command to create a QRCode from a file and add it to the document.
  /// </summary>
  public sealed class CreateQRCodeFromFileCommand : Command
  {
    #region Public Methods

    /// <see cref="GalriVo.Base.Types.IDisplayable.Title"/>
    public override string Title
    { get { return Properties.Resources.CreateQRCodeFromFileCommand_Title; } }

    /// <see cref="GalriVo.Base.Types.IDisplayable.ToolTip"/>
    public override string ToolTip
    { get { return Properties.Resources.CreateQRCodeFromFileCommand_Tooltip; } }

    /// <see cref="GalriVo.Base.Types.IDisplayable.ImageResourceName"/>
    public override string ImageResourceName
    { get { return "GalriVo.Base.Images.qrcode.create"; } }

    /// <see cref="GalriVo.Base.Types.IDisplayable.ResourceAssembly"/>
    public override Assembly ResourceAssembly
    { get { return typeof(Properties.Resources).GetTypeInfo().Assembly; } }
    #endregion Public Methods

    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CreateQRCodeFromFileCommand() : base(typeof(CreateQRCodeFromFileCommand).FullName, "Command_Category_Sytem") { }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inCreateQRCodeFromFileCommand">Command to copy.</param>
    public CreateQRCodeFromFileCommand(CreateQRCodeFromFileCommand inCreateQRCodeFromFileCommand) : base(inCreateQRCodeFromFileCommand) { }
    #endregion Constructors

    #region Overrided Methods

    /// <see cref="Command.CanExecute(object)"/>
    public override bool CanExecute(object inParameter)
    {
      // Any parameter that is not an IStorageFile, null included, disables the command without
      // consulting the base class.
      Storages.IStorageFile inFile = inParameter as Storages.IStorageFile;
      if (inFile == null)
      {
        return false;
      }
      return base.CanExecute(inParameter);
    }

    /// <see cref="Command.Invoke(ICommandContext)"/>
    protected override CommandReturns Invoke(ICommandContext inContext)
    {
      // The check is repeated on the context's parameter, so a missing or wrong-typed value
      // returns Error instead of throwing.
      Storages.IStorageFile inFile = inContext.Parameter as Storages.IStorageFile;
      if (inFile == null)
      {
        return CommandReturns.Error;
      }
      string inFilePath = Path.GetFullPath(inFile.Path);
      if (string.IsNullOrEmpty(inFilePath))
      {
        return CommandReturns.Error;
      }

      // TryFindHelper fills the helper through the out parameter; with no helper found the command
      // returns Error before any file is created.
      IQRCodeWriterHelper qrCodeWriterHelper;
      bool result = ApplicationContext.Current.TryFindHelper(out qrCodeWriterHelper);
      if (result == false)
      {
        return CommandReturns.Error;
      }
      Stream outFileStream = null;
      try
      {
        // The suffix is appended to the full name, so C:\docs\a.pdf produces
        // C:\docs\a.pdf.qrcode.png in the same folder.
        string outFilePath = inFilePath + ".qrcode.png";
        outFileStream = ApplicationContext.Current.FileHelper.FileWrite(outFilePath, true);
        inFilePath = inFilePath.Replace(@"\", @"/");
        string content = "file://" + inFilePath;
        qrCodeWriterHelper.WritePng(outFileStream, content);
      }
      catch(Exception e)
      {
        // Failures while opening the stream or writing the image end up here, and the finally
        // block still runs before Exception is returned.
        LogHelper.Exception("CreateQRCodeFromFileCommand", e);
        return CommandReturns.Exception;
      }
      finally
      {
        // The stream stays null when FileWrite threw, which is why disposal is guarded.
        if (outFileStream != null)
        {
          outFileStream.Dispose();
        }
      }
      return CommandReturns.Ok;
    }
    #endregion Overrided Methods

    #region Class Members

    /// <see cref="Command.Options"/>
    public override CommandOptions Options { get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; } }
    #endregion Class Members
  }
}
