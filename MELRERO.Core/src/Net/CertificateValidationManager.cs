/*
 * Keeps a per-URI table of certificate checks, each a callback, a string parameter and a reference
 * count, shared across threads under _lock. The first access to the lazily built table installs
 * one process-wide ServicePointManager callback. That callback accepts certificates without policy
 * errors. Otherwise it finds the sending WebRequest's URI in the table and defers to its check, or
 * rejects the certificate if none is registered.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace MELRERO.Core.Net
{
	/// <summary>Manages server certificate validation for various HTTPS servers.</summary>
	public static class CertificateValidationManager
	{
		public static void RegisterValidateExistenceInLocalMachineStore(Uri uri, string storeName)
		{
			Argument.NotNull(uri, nameof(uri));
			Argument.NotNullOrEmpty(storeName, nameof(storeName));
			Register(uri, ValidateExistenceInLocalMachineStore, storeName);
		}

		public static void RegisterValidateIssuer(Uri uri, string issuerName)
		{
			Argument.NotNull(uri, nameof(uri));
			Argument.NotNullOrEmpty(issuerName, nameof(issuerName));
			Register(uri, ValidateIssuer, issuerName);
		}

		public static void RegisterValidateCustom(Uri uri, Func<X509Certificate, string, bool> validate, string parameter)
		{
			Argument.NotNull(uri, nameof(uri));
			Register(uri, validate, parameter);
		}

		public static bool Unregister(Uri uri)
		{
			Argument.NotNull(uri, nameof(uri));

			lock(_lock)
		{
			// A URI registered twice stays in the table until Unregister has been called twice for
			// it.
			if(_callbackTable.Value.TryGetValue(uri, out var state))
			{
				if(state.Count == 1)
				{
					_callbackTable.Value.Remove(uri);
				}
				else
				{
					state.Count--;
				}

				return true;
			}
		}

			Trace.Out().Warning("URI '{0}' not found.", uri);
			return false;
		}

		private static Dictionary<Uri, State> Initialize()
		{
			// This runs once, on first use of _callbackTable, and replaces any callback assigned
			// before it.
			ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
			return new Dictionary<Uri, State>();
		}

		private static void Register(Uri uri, Func<X509Certificate, string, bool> validationCallback, string parameter)
		{
			lock(_lock)
		{
			// Registering the same callback and parameter again only raises Count, so two
			// identical calls give Count 2.
			if(_callbackTable.Value.TryGetValue(uri, out var state))
			{
				// Cannot re-register URI with different callback and/or parameter.
				if(state.Callback != validationCallback || state.Param != parameter)
				{
					throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.CannotRegisterUriForValidation_1, uri));
				}

				// Otherwise just increment count.
				state.Count++;
			}
			else
			{
				_callbackTable.Value[uri] = new State
				{
					Callback = validationCallback,
					Param = parameter,
					Count = 1
				};
			}
		}
		}

		private static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			if(sslPolicyErrors == SslPolicyErrors.None)
			{
				return true;
			}

			// Only WebRequest senders can be matched. The table key must equal the request's
			// RequestUri.
			var request = sender as WebRequest;
			State state = null;
			if(request != null)
				lock(_lock)
					_callbackTable.Value.TryGetValue(request.RequestUri, out state);

			if(state != null)
			{
				return state.Callback(certificate, state.Param);
			}
			else
			{
				Trace.Out().Warning("URI '{0}' not found.", (request == null) ? "unknown" : request.RequestUri.ToString());
				// sslPolicyErrors is never None at this point, so an unmatched request is always
				// rejected.
				return (sslPolicyErrors == SslPolicyErrors.None);
			}
		}

		private static bool ValidateExistenceInLocalMachineStore(X509Certificate certificate, string storeName)
		{
			X509Store store = null;

			try
			{
				// The store is opened read-only and closed in the finally block, whether the
				// certificate is found or an exception is thrown.
				store = new X509Store(storeName, StoreLocation.LocalMachine);
				store.Open(OpenFlags.ReadOnly);
				if(store.Certificates.Contains(certificate))
				{
					return true;
				}
			}
			finally
			{
				if(store != null)
				{
					store.Close();
				}
			}

			// Validation failed.
			Trace.Out().Error("'{0}' not found in local machine store '{1}'.", certificate.Subject, storeName);
			return false;
		}

		private static bool ValidateIssuer(X509Certificate certificate, string issuerName)
		{
			// Exact string comparison of the issuer name, so any difference in spacing or case
			// fails validation.
			if(certificate.Issuer != issuerName)
			{
				Trace.Out().Warning("Unable to validate certificate with issuer '{0}' against '{1}'.", certificate.Issuer, issuerName);
				return false;
			}

			return true;
		}

		private static readonly Lazy<Dictionary<Uri, State>> _callbackTable = new Lazy<Dictionary<Uri, State>>(Initialize);
		private static readonly object _lock = new object();

		/// <summary>
		/// Mutable per-URI entry. Every read and write happens under _lock.
		/// </summary>
		private sealed class State
		{
			internal Func<X509Certificate, string, bool> Callback;
			internal int Count;
			internal string Param;
		}
	}
}
