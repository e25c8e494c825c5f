using System;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// Progress of one publishing step: what is being worked on and how far, out of UpperProgressBound.
  /// </summary>
  public sealed class PublishingEventArgs : EventArgs
  {
    public PublishingEventArgs(PublishingProcessProgressStep progressStep, String progressInfo, Int64 currentProgress, Int64 upperProgressBound)
    {
      ProgressStep = progressStep;
      ProgressInfo = progressInfo;
      CurrentProgress = currentProgress;
      UpperProgressBound = upperProgressBound;
    }

    public Int64 CurrentProgress { get; }

    public String ProgressInfo { get; }

    public PublishingProcessProgressStep ProgressStep { get; }

    public Int64 UpperProgressBound { get; }
  }
}
