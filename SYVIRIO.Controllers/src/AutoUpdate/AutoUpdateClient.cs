/*
 * Checks a remote JSON manifest for a newer product version and for end-of-life notices that cover
 * the running version. CheckForUpdateAsync fetches the manifest from the configured URI and passes
 * the response stream to the stream overload. That overload deserializes it with Json.NET into the
 * private manifest classes, and the manifest overload maps them into the public AutoUpdateResult,
 * EndOfLife and EndOfLifeMessage objects. An HttpRequestException or a non-success status is
 * logged and gives null instead of a result. AutoUpdateResult then says whether an update is
 * available, picks the end-of-life message now in force and formats its text, while Notification
 * separately holds a message, caption, hide flag and state object.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SYVIRIO.Controllers.AutoUpdate
{
	/// <summary>
	/// Only static members; callers use CheckForUpdateAsync, and the other two overloads are
	/// private steps of it.
	/// </summary>
	public static class AutoUpdateClient
	{
		/// <summary>
		/// Json.NET shape of the downloaded manifest, matched by property name; it stays inside
		/// this class and is copied into an AutoUpdateResult.
		/// </summary>
		private sealed class UpdateManifest
		{
			public string Description
			{
				get;
				set;
			}

			public System.Uri DownloadUrl
			{
				get;
				set;
			}

			public AutoUpdateClient.Eol[] Eols
			{
				get;
				set;
			}

			public System.Version LatestVersion
			{
				get;
				set;
			}

			public UpdateManifest()
			{
			}
		}

		/// <summary>
		/// One end-of-life window in the manifest: versions from MinVersion to MaxVersion inclusive
		/// reach end of life at Date, and Messages lists the notices for that window, each with its
		/// own StartDate.
		/// </summary>
		private sealed class Eol
		{
			public System.DateTime Date
			{
				get;
				set;
			}

			public System.Version MaxVersion
			{
				get;
				set;
			}

			public AutoUpdateClient.EolMessage[] Messages
			{
				get;
				set;
			}

			public System.Version MinVersion
			{
				get;
				set;
			}

			public Eol()
			{
			}
		}

		/// <summary>
		/// A notice within an end-of-life window; Type selects the text EndOfLifeString formats,
		/// and StartDate decides when FindCurrentMessage picks it.
		/// </summary>
		private sealed class EolMessage
		{
			public bool AllowDisable
			{
				get;
				set;
			}

			public int Id
			{
				get;
				set;
			}

			public System.DateTime StartDate
			{
				get;
				set;
			}

			public UpdateMessage Type
			{
				get;
				set;
			}

			public EolMessage()
			{
			}
		}

		/// <summary>
		/// Returns null rather than a result when the request fails with HttpRequestException or a
		/// non-success status; cancellation through the token is not caught and reaches the caller.
		/// </summary>
		public static async System.Threading.Tasks.Task<AutoUpdateResult> CheckForUpdateAsync(System.Threading.CancellationToken cancellationToken)
		{
			// Read once before the request so the same version is compared with every end-of-life
			// window and with LatestVersion.
			System.Version currentVersion = SYVIRIO.Controllers.PluginInfo.ProductVersion;
			try
			{
				using (System.Net.Http.HttpResponseMessage response = await HttpExtensions.DefaultHttpClient.GetAsync(PropertiesController.AutoUpdateUri, cancellationToken).ConfigureAwait(false))
				{
					if (!response.IsSuccessStatusCode)
					{
						Logging.WriteLog(SYVIRIO.Controllers.Properties.Resources.FailedToGetUpdateManifest_3, PropertiesController.AutoUpdateUri, response.StatusCode, response.ReasonPhrase);
						return null;
					}
					// The manifest is parsed synchronously inside the using block, so the stream
					// is fully consumed before the response is disposed.
					return AutoUpdateClient.CheckForUpdate(await response.Content.ReadAsStreamAsync().ConfigureAwait(false), currentVersion);
				}
			}
			catch (System.Net.Http.HttpRequestException httpRequestException)
			{
				Logging.WriteLog(SYVIRIO.Controllers.Properties.Resources.FailedToGetUpdateManifest_2, PropertiesController.AutoUpdateUri, httpRequestException.Message);
			}
			return null;
		}

		/// <summary>
		/// Disposing the StreamReader also closes the response stream it wraps.
		/// </summary>
		private static AutoUpdateResult CheckForUpdate(System.IO.Stream updateManifest, System.Version currentVersion)
		{
			using (System.IO.StreamReader stringReader = new System.IO.StreamReader(updateManifest))
			{
				using (JsonTextReader jsonReader = new JsonTextReader(stringReader))
				{
					AutoUpdateClient.UpdateManifest update = new JsonSerializer().Deserialize<AutoUpdateClient.UpdateManifest>(jsonReader);
					return AutoUpdateClient.CheckForUpdate(update, currentVersion);
				}
			}
		}

		/// <summary>
		/// Maps the manifest into an AutoUpdateResult; a missing Eols array, or no window that
		/// contains currentVersion, leaves Eol null on the result.
		/// </summary>
		private static AutoUpdateResult CheckForUpdate(AutoUpdateClient.UpdateManifest updateManifest, System.Version currentVersion)
		{
			AutoUpdateClient.Eol[] eols = updateManifest.Eols;
			AutoUpdateClient.Eol eol;
			if (eols == null)
			{
				eol = null;
			}
			else
			{
				// The first matching window in manifest order wins when windows overlap. Both
				// bounds are inclusive: with MinVersion 2.0.0 and MaxVersion 2.5.0, versions 2.0.0
				// and 2.5.0 match and 2.5.1 does not.
				eol = eols.FirstOrDefault((AutoUpdateClient.Eol candidate) =>
				{
					return candidate.MinVersion <= currentVersion && candidate.MaxVersion >= currentVersion;
				});
			}
			EndOfLife endOfLife;
			if (eol == null)
			{
				endOfLife = null;
			}
			else
			{
				System.DateTime date = eol.Date;
				System.Version minVersion = eol.MinVersion;
				System.Version maxVersion = eol.MaxVersion;
				AutoUpdateClient.EolMessage[] messages = eol.Messages;
				EndOfLifeMessage[] eolMessages;
				if (messages == null)
				{
					eolMessages = null;
				}
				else
				{
					eolMessages = messages.Select(delegate(AutoUpdateClient.EolMessage msg)
					{
						return new EndOfLifeMessage(msg.Id, msg.Type, msg.AllowDisable, msg.StartDate);
					}).ToArray<EndOfLifeMessage>();
				}
				// A null Messages array becomes an empty one, so an EndOfLife built here always
				// has a list that FindCurrentMessage can enumerate without a null check.
				if (eolMessages == null)
				{
					eolMessages = System.Array.Empty<EndOfLifeMessage>();
				}

				endOfLife = new EndOfLife(date, minVersion, maxVersion, eolMessages);
			}
			// LatestVersion, Description and DownloadUrl pass through unchanged; DownloadUrl
			// becomes LandingPageUri.
			return new AutoUpdateResult(currentVersion, updateManifest.LatestVersion, updateManifest.Description, updateManifest.DownloadUrl, endOfLife);
		}
	}

	/// <summary>
	/// Immutable outcome of one update check; Eol is null when no end-of-life window covers
	/// CurrentVersion.
	/// </summary>
	public sealed class AutoUpdateResult
	{
		private readonly System.Version _currentVersion;

		private readonly string _descriptionOfLatest;

		private readonly EndOfLife _eol;

		private readonly System.Uri _landingPageUri;

		private readonly System.Version _latestVersion;

		public System.Version CurrentVersion
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._currentVersion;
			}
		}

		public string DescriptionOfLatest
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._descriptionOfLatest;
			}
		}

		public EndOfLife Eol
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._eol;
			}
		}

		public System.Uri LandingPageUri
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._landingPageUri;
			}
		}

		public System.Version LatestVersion
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._latestVersion;
			}
		}

		/// <summary>
		/// Uses Version ordering: latest 3.1 against current 3.0 gives true, and equal versions
		/// give false. A null LatestVersion also gives false, because any Version instance compares
		/// above null.
		/// </summary>
		public bool UpdateAvailable
		{
			get { return this._latestVersion > this._currentVersion; }
		}

		internal AutoUpdateResult(System.Version currentVersion, System.Version latestVersion, string descriptionOfLatest, System.Uri landingPageUri, EndOfLife eol)
		{
			this._eol = eol;
			this._currentVersion = currentVersion;
			this._latestVersion = latestVersion;
			this._descriptionOfLatest = descriptionOfLatest;
			this._landingPageUri = landingPageUri;
		}

		/// <summary>
		/// Formats the text for one message type from this result's CurrentVersion and end-of-life
		/// date. Any type other than the four handled gives an empty string. The first three cases
		/// read Eol.Date, so this expects a result whose Eol is set, which is the case for messages
		/// returned by FindCurrentMessage.
		/// </summary>
		public string EndOfLifeString(EndOfLifeMessage endOfLifeMessage)
		{
			MELRERO.Core.Argument.NotNull<EndOfLifeMessage>(endOfLifeMessage, "endOfLifeMessage");
			string msg = string.Empty;
			switch (endOfLifeMessage.MessageType)
			{
				case UpdateMessage.Notification:
				case UpdateMessage.Approaching:
					msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, SYVIRIO.Controllers.Properties.Resources.EndOfLifeNotification_3, SYVIRIO.Branding.Branded.ShortProductName, this._currentVersion, this._eol.Date.ToShortDateString());
					break;
				case UpdateMessage.Modal:
					msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, SYVIRIO.Controllers.Properties.Resources.EndOfLifeSoon_3, SYVIRIO.Branding.Branded.ShortProductName, this._currentVersion, this._eol.Date.ToShortDateString());
					break;
				case UpdateMessage.EndOfLife:
					// The end-of-life-reached text takes only the product name and version, with
					// no date.
					msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, SYVIRIO.Controllers.Properties.Resources.EndOfLifeReached_2, SYVIRIO.Branding.Branded.ShortProductName, this._currentVersion);
					break;
			}
			return msg;
		}

		/// <summary>
		/// Picks the message with the latest StartDate that has already passed. For example, with
		/// messages that started 30 and 5 days ago and one starting tomorrow, the one from 5 days
		/// ago is returned. Returns null when there is no end-of-life window or no message has
		/// started yet.
		/// </summary>
		public EndOfLifeMessage FindCurrentMessage()
		{
			EndOfLife endOfLife = this.Eol;
			if (endOfLife == null)
			{
				return null;
			}
			return endOfLife.EolMessages.OrderByDescending((EndOfLifeMessage m) =>
			{
				return m.StartDate;
			}).FirstOrDefault((EndOfLifeMessage message) =>
			{
				// StartDate is compared with UtcNow whatever its DateTimeKind, and the comparison
				// is strict, so a message starting exactly now is not yet current.
				return message.StartDate < System.DateTime.UtcNow;
			});
		}
	}

	/// <summary>
	/// Immutable end-of-life window copied from the manifest, holding its version bounds, date and
	/// messages.
	/// </summary>
	public sealed class EndOfLife
	{
		private readonly System.DateTime _date;

		private readonly System.Collections.Generic.IReadOnlyList<EndOfLifeMessage> _endOfLifeMessage;

		private readonly System.Version _maxVersion;

		private readonly System.Version _minVersion;

		public System.DateTime Date
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._date;
			}
		}

		public System.Collections.Generic.IReadOnlyList<EndOfLifeMessage> EolMessages
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._endOfLifeMessage;
			}
		}

		public System.Version MaxVersion
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._maxVersion;
			}
		}

		public System.Version MinVersion
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._minVersion;
			}
		}

		internal EndOfLife(System.DateTime date, System.Version minVersion, System.Version maxVersion, System.Collections.Generic.IReadOnlyList<EndOfLifeMessage> eolMessages)
		{
			this._minVersion = minVersion;
			this._maxVersion = maxVersion;
			this._date = date;
			this._endOfLifeMessage = eolMessages;
		}
	}

	public sealed class EndOfLifeMessage
	{
		private readonly bool _allowDisable;

		private readonly int _id;

		private readonly UpdateMessage _messageType;

		private readonly System.DateTime _startDate;

		public bool AllowDisable
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._allowDisable;
			}
		}

		public int Id
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._id;
			}
		}

		public UpdateMessage MessageType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._messageType;
			}
		}

		public System.DateTime StartDate
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._startDate;
			}
		}

		internal EndOfLifeMessage(int id, UpdateMessage messageType, bool allowDisable, System.DateTime startDate)
		{
			this._id = id;
			this._messageType = messageType;
			this._allowDisable = allowDisable;
			this._startDate = startDate;
		}
	}

	/// <summary>
	/// Message text with a caption, a flag for whether the user may hide it, and an optional state
	/// object the caller can read back.
	/// </summary>
	public sealed class Notification
	{
		private readonly bool _canHide;

		private readonly string _caption;

		private readonly string _message;

		private readonly object _state;

		public bool CanHide
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._canHide;
			}
		}

		public string Caption
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._caption;
			}
		}

		public string Message
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._message;
			}
		}

		public object State
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this._state;
			}
		}

		public Notification([System.ComponentModel.Localizable(true)] string message, [System.ComponentModel.Localizable(true)] string caption, bool canHide, object state)
		{
			this._message = message;
			this._caption = caption;
			this._state = state;
			this._canHide = canHide;
		}

		/// <summary>
		/// Leaves State null.
		/// </summary>
		public Notification([System.ComponentModel.Localizable(true)] string message, [System.ComponentModel.Localizable(true)] string caption, bool canHide) : this(message, caption, canHide, null)
		{
		}
	}
}
