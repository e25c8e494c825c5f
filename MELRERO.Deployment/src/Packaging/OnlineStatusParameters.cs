/*
 * Carries a settable status handler library string and a tracking service URI for online status.
 * Neither value is validated.
 */
using System;

namespace MELRERO.Deployment.Packaging;

[Serializable]
public sealed class OnlineStatusParameters
{
	private string _statusHandlerLibrary;

	private Uri _trackingService;

	public string StatusHandlerLibrary
	{
		get
		{
			return _statusHandlerLibrary;
		}
		set
		{
			_statusHandlerLibrary = value;
		}
	}

	public Uri TrackingService
	{
		get
		{
			return _trackingService;
		}
		set
		{
			_trackingService = value;
		}
	}
}
