/*
 * Carries one publishing event's package identity together with settable flags and data that event
 * handlers read or change. The constructors fill in different amounts. Only the
 * SoftwareDistributionPackage constructor sets Package. The PackageInfo and id/title constructors
 * set only PackageId and Title. The step-only constructor sets neither, leaving them at their
 * defaults.
 */
using System;
using MELRERO.Core;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher
{
  public sealed class PublishSoftwareDistributionPackageEventArgs : EventArgs
  {
    private readonly SoftwareDistributionPackage _package;
    private readonly Guid _packageId;
    private readonly String _title;
    /// <summary>
    /// Continue starts true, and the other flags start false, until a handler sets them.
    /// </summary>
    private Boolean _continue = true;
    private Boolean _isError;
    private String _message;
    private Boolean _previouslyPublished;
    private PublishingEventArgs _publishingEventArgs;
    private Boolean _skipPublication;
    private PublicationStep _step;

    public PublishSoftwareDistributionPackageEventArgs(SoftwareDistributionPackage package)
    {
      // A null package throws before any field is set.
      Argument.NotNull(package, nameof(package));
      _package = package;
      _packageId = _package.PackageId;
      _title = _package.Title;
    }

    public PublishSoftwareDistributionPackageEventArgs(PackageInfo packageInfo)
    {
      Argument.NotNull(packageInfo, nameof(packageInfo));
      _packageId = packageInfo.PackageId;
      _title = packageInfo.Title;
    }

    /// <summary>
    /// Title is stored as given, with no null check.
    /// </summary>
    public PublishSoftwareDistributionPackageEventArgs(Guid packageId, String title)
    {
      _packageId = packageId;
      _title = title;
    }

    /// <summary>
    /// PackageId and Title keep their default values here, and Package stays null.
    /// </summary>
    public PublishSoftwareDistributionPackageEventArgs(PublicationStep publicationStep)
    {
      _step = publicationStep;
    }

    public Boolean Continue
    {
      get => _continue;
      set => _continue = value;
    }

    public Boolean IsError
    {
      get => _isError;
      set => _isError = value;
    }

    public String Message
    {
      get => _message;
      set => _message = value;
    }

    /// <summary>
    /// This is null unless the SoftwareDistributionPackage constructor was used.
    /// </summary>
    public SoftwareDistributionPackage Package => _package;

    public Guid PackageId => _packageId;

    public Boolean PreviouslyPublished
    {
      get => _previouslyPublished;
      set => _previouslyPublished = value;
    }

    public PublishingEventArgs PublishingEventArgs
    {
      get => _publishingEventArgs;
      set => _publishingEventArgs = value;
    }

    public Boolean SkipPublication
    {
      get => _skipPublication;
      set => _skipPublication = value;
    }

    public PublicationStep Step
    {
      get => _step;
      set => _step = value;
    }

    public String Title => _title;
  }
}
