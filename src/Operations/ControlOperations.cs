using System;
using System.Diagnostics.Contracts;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
	/// <summary>
	/// Each public method checks the connection first, then calls the service with the connection's
	/// Lock, and passes failures to HandleException.
	/// </summary>
	internal class ControlOperations : OperationsBase
	{

		public ControlOperations(UMXLockingConnection emaLockingConnection)
		{
			_emaLockingConnection = emaLockingConnection;
		}

		/// <summary>
		/// Start to read card
		/// </summary>
		public void StartReadCard()
		{
			// CheckConnection runs outside the try, so whatever it throws reaches the caller
			// without passing through HandleException.
			CheckConnection();

			try
			{
				_emaLockingConnection.Client.StartReadCard(_emaLockingConnection.Lock);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Stop to read card
		/// </summary>
		public void StopReadCard()
		{
			CheckConnection();

			try
			{
				_emaLockingConnection.Client.StopReadCard(_emaLockingConnection.Lock);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Clear all APB status
		/// </summary>
		public void ClearAPBStatusAll()
		{
			CheckConnection();

			try
			{
				_emaLockingConnection.Client.ClearAPBStatusAll(_emaLockingConnection.Lock);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Clear APB status of input user only
		/// </summary>
		/// <param name="uuid">The UUID Of UserInfo for clear APB status</param>
		public void ClearAPBStatus(string uuid)
		{
			CheckConnection();

			try
			{
				// The uuid is passed through unchecked; a null or unknown value is left for the
				// service to reject.
				_emaLockingConnection.Client.ClearAPBStatus(_emaLockingConnection.Lock, uuid);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Get read card id 
		/// </summary>
		public string GetCard() 
		{
			CheckConnection();

			try
			{
				CardData cardData = _emaLockingConnection.Client.GetCardData(_emaLockingConnection.Lock);

				// A null cardData throws inside the try, so that case also goes to
				// HandleException.
				return cardData.card;
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			// Reached only when HandleException returns without throwing; callers then get an
			// empty string, not null.
			return "";

		}

		/// <summary>
		/// Make identification and verification process to operate the manual request control.
		/// </summary>
		public void RequestManualRequest(ControlData data)
		{
			CheckConnection();

			try
			{
				// The control data is sent as given, with no local validation.
				_emaLockingConnection.Client.RequestSetControl(_emaLockingConnection.Lock, data);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}            
	}
}
