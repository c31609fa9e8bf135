/*
 * Operation state that runs the selected device tool through TransferManager with the current
 * setup and UI. Preparation, finalization and saving to the recently used list are empty, and the
 * state leaves on ToolCompleted.
 */
namespace Exodus.Core.States.Ufed
{
  using System.Drawing;
  using System.IO;

  using Zalvetor.Exodus.Utilities;

  using Exodus.Connector;
  using Exodus.Core.Helpers;
  using Exodus.Core.States.Operations;
  using Exodus.Types;

  public class StateDoTool : StateOperationBase
  {
    public static readonly Trigger ToolCompleted = new Trigger( "StateDoTool.ToolCompleted" );

    public StateDoTool( StateConstructionData stateConstructionData ) : base( stateConstructionData, true, false )
    {
    }

    protected override void PrepareTransfer()
    {
    }

    protected override bool DoTransfer()
    {
      return TransferManager.InvokeToolExecute( Context.TransferSetup, Ui );
    }

    protected override void FinalizeTransferStage( bool transactionStatus )
    {
    }

    /// <summary>
    /// Searches the device tools image folder under the database path for a file whose name up to
    /// the first '-' parses to the selected tool's AutoPK and whose extension is .jpg, .png or
    /// .gif, in any case. For example, with AutoPK 17 a file named 17-x.PNG is loaded. A missing
    /// folder, no match or an IOException gives null.
    /// </summary>
    public Image GetToolImage()
    {
      string imagesPath = FileUtilities.CombinePath( new[] { DataSource.DatabasePath, "Phones", "Images", "0 - DeviceTools" } );
      if ( !Directory.Exists( imagesPath ) )
      {
        return null;
      }

      try
      {
        foreach ( string filePath in Directory.GetFiles( imagesPath ) )
        {
          int pk;

          if ( int.TryParse( Path.GetFileNameWithoutExtension( filePath ).Split( new[] { '-' } )[0], out pk )   //if pk could be parsed
               && pk == Context.TransferSetup.SelectedToolDescriptor.AutoPK )                                  //and matches
          {
            switch (Path.GetExtension(filePath).ToLowerInvariant())
            {
              case ".jpg":
              case ".png":
              case ".gif":
                return Image.FromFile(filePath);
            }
          }
        }

        return null;
      }
      catch ( IOException )
      {
        return null;
      }
    }

    protected override Trigger GetExitTrigger()
    {
      return ToolCompleted;
    }

    protected override void SaveSelectedPhoneInRecentlyUsedList()
    {
    }
  }
}
