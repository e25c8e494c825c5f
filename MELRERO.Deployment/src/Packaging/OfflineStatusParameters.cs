/*
 * Carries one settable status handler library string for offline status.
 */
using System;

namespace MELRERO.Deployment.Packaging;

[Serializable]
public sealed class OfflineStatusParameters
{
	private string _statusHandlerLibrary;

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
}
