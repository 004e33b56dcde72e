/*
 * Declares delegate types that the deployment view models use for file download, upload and
 * file-list reload events.
 */
using System;


namespace Evlelia.PilotDeployment.ViewModel
{
    public delegate void DownloadStartEventHandler(object sender, EventArgs e);

    public delegate void DownloadCompleteEventHandler(object sender, EventArgs e);

    public delegate void UploadStartEventHandler(object sender, EventArgs e);

    public delegate void UploadCompleteEventHandler(object sender, EventArgs e);

    public delegate void ReloadFileListEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Unlike the others, takes no sender or EventArgs.
    /// </summary>
    public delegate void ReloadFileListHandler();
}
