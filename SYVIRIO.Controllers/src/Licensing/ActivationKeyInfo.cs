/*
 * Holds one activation key's state as a read-only value: the key text, its error number, seat
 * count and an expiry kept in UTC, where DateTime.MinValue stands for no known expiry.
 */
using System;
using MELRERO.Licensing.Common;

namespace SYVIRIO.Controllers.Licensing
{
	public sealed class ActivationKeyInfo
	{
		private readonly string _activationKey;

		private readonly ErrorNumber _error;

		private readonly DateTime _expiresOn;

		private readonly int _seatCount;

		public string ActivationKey => _activationKey;

		public ErrorNumber Error => _error;

		public DateTime ExpiresOn => _expiresOn;

		/// <summary>
		/// A key with no known expiry (MinValue) never counts as expired; otherwise the stored UTC
		/// expiry is compared with the current UTC time.
		/// </summary>
		public bool IsExpired
		{
			get
			{
				if (_expiresOn != DateTime.MinValue)
				{
					return _expiresOn <= DateTime.UtcNow;
				}
				return false;
			}
		}

		public int SeatCount => _seatCount;

		/// <summary>
		/// When Properties is null the key gets a MinValue expiry and zero seats.
		/// </summary>
		internal ActivationKeyInfo(ActivationKeyState activationKey)
			: this(activationKey.ActivationKey, activationKey.Properties?.ExpiresOn ?? DateTime.MinValue, activationKey.Properties?.SeatCount ?? 0, activationKey.ErrorState)
		{
		}

		internal ActivationKeyInfo(string activationKey, DateTime expiresOn, int seatCount, ErrorNumber error)
		{
			_activationKey = activationKey;
			_error = error;
			// The MinValue and MaxValue sentinels are kept exactly as given so the comparison
			// against MinValue in IsExpired still matches.
			_expiresOn = ((expiresOn == DateTime.MinValue || expiresOn == DateTime.MaxValue) ? expiresOn : expiresOn.ToUniversalTime());
			_seatCount = seatCount;
		}
	}
}
