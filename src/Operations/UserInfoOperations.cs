/*
 * Maps user records between the UserInfo entity and the UserInfoData packet and runs them through
 * the shared connection's Client, passing its Lock on every call. Each public method calls
 * CheckConnection and then makes one Client call, or a paging loop of them. Known 404 and 409
 * replies become ArgumentException, and everything else goes to HandleException. Outgoing users
 * pass through ConvertUserInfo and incoming ones through ConvertUserInfoData, which copy the same
 * thirteen fields in opposite directions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.ServiceModel;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
	internal class UserInfoOperations : OperationsBase
	{
		public UserInfoOperations(UMXLockingConnection emaLockingConnection)
		{
			_emaLockingConnection = emaLockingConnection;
		}

		public List<UserInfo> GetAllUserInfo()
		{
			List<UserInfo> userInfos = new List<UserInfo>();
			CheckConnection();
			try
			{
				// Pages are numbered from 1. Example: page 1 with HasMore true, then page 2 with
				// HasMore false, gives two calls and both pages' users in order.
				int page = 1;
				bool retrieveNext = true;
				while (retrieveNext)
				{
					CommonCollectionResponse<UserInfoData> commonCollectionResponse = _emaLockingConnection.Client.GetAllUserInfo(_emaLockingConnection.Lock, page);

					// A null response or null Items ends the loop without advancing, whatever
					// HasMore would have said.
					if (commonCollectionResponse != null && commonCollectionResponse.Items != null)
					{
						foreach (UserInfoData userInfoData in commonCollectionResponse.Items)
						{
							userInfos.Add(ConvertUserInfoData(userInfoData));
						}

						// An empty but non-null Items list still advances when HasMore is true.
						retrieveNext = commonCollectionResponse.HasMore;
						page++;
					}
					else
					{
						retrieveNext = false;
					}
				}
			}
			catch (Exception e)
			{
				// If HandleException returns, the users gathered from earlier pages are still
				// returned.
				_emaLockingConnection.HandleException(e);
			}
			return userInfos;
		}

		public UserInfo GetUserInfoByUUID(string uuid)
		{
			UserInfo userInfo = null;
			CheckConnection();
			try
			{
				UserInfoData userInfoData = _emaLockingConnection.Client.GetUserInfoByUUID(_emaLockingConnection.Lock, uuid);
				userInfo = ConvertUserInfoData(userInfoData);
			}
			catch (EndpointNotFoundException e)
			{
				// Lookups see a missing user as EndpointNotFoundException with 404 in the inner
				// message, which becomes an ArgumentException naming the uuid or card.
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("UserInfo uuid " + uuid + " does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			// Stays null when HandleException returns without throwing.
			return userInfo;
		}

		public UserInfo GetUserInfoByCard(string card)
		{
			UserInfo userInfo = null;
			CheckConnection();
			try
			{
				UserInfoData userInfoData = _emaLockingConnection.Client.GetUserInfoByCard(_emaLockingConnection.Lock, card);
				userInfo = ConvertUserInfoData(userInfoData);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("UserInfo card " + card + " does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return userInfo;
		}

		public void AddUserInfo(UserInfo userInfo)
		{
			CheckConnection();
			try
			{
				_emaLockingConnection.Client.AddUserInfo(_emaLockingConnection.Lock, ConvertUserInfo(userInfo));
			}
			catch (ProtocolException e)
			{
				// Adding a UUID that already exists shows up as a ProtocolException with 409 in
				// its message.
				if (e.Message.Contains("409"))
				{
					throw new ArgumentException("UserInfo uuid " + userInfo.UUID + " already exists");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		public void DeleteUserInfoByUUID(string uuid)
		{
			CheckConnection();
			try
			{
				_emaLockingConnection.Client.DeleteUserInfoByUUID(_emaLockingConnection.Lock, uuid);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("UserInfo uuid " + uuid + " does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		public void UpdateUserInfoByUUID(UserInfo userInfo)
		{
			CheckConnection();
			try
			{
				// The UUID is sent both as its own argument and inside the converted body. A
				// missing user is detected from a ProtocolException message containing 404, not
				// from EndpointNotFoundException as in the lookups.
				_emaLockingConnection.Client.UpdateUserInfoByUUID(_emaLockingConnection.Lock, userInfo.UUID, ConvertUserInfo(userInfo));
			}
			catch (ProtocolException e)
			{
				if (e.Message.Contains("404"))
				{
					throw new ArgumentException("UserInfo uuid " + userInfo.UUID + " does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Copies each field for sending. UUID maps to UserUUID, and every other property name
		/// matches on both sides.
		/// </summary>
		private UserInfoData ConvertUserInfo(UserInfo userInfo)
		{
			UserInfoData userInfoData = new UserInfoData();

			userInfoData.UserUUID = userInfo.UUID;
			userInfoData.Card = userInfo.Card;
			userInfoData.Pin = userInfo.Pin;
			userInfoData.Admin = userInfo.Admin;
			userInfoData.GroupIndex = userInfo.GroupIndex;
			userInfoData.ByPassCard = userInfo.ByPassCard;
			userInfoData.Indivisual = userInfo.Indivisual;
			userInfoData.ThreeOutStatus = userInfo.ThreeOutStatus;
			userInfoData.ThreeOutAccessAllowed = userInfo.ThreeOutAccessAllowed;
			userInfoData.JobCode = userInfo.JobCode;
			userInfoData.TimeScheduleCode = userInfo.TimeScheduleCode;
			userInfoData.APBStatus = userInfo.APBStatus;
			userInfoData.Message = userInfo.Message;

			return userInfoData;
		}

		/// <summary>
		/// Reverse of ConvertUserInfo, used for every user read back from the device.
		/// </summary>
		private UserInfo ConvertUserInfoData(UserInfoData userInfoData)
		{
			UserInfo userInfo = new UserInfo();

			userInfo.UUID = userInfoData.UserUUID;
			userInfo.Card = userInfoData.Card;
			userInfo.Pin = userInfoData.Pin;
			userInfo.Admin = userInfoData.Admin;
			userInfo.GroupIndex = userInfoData.GroupIndex;
			userInfo.ByPassCard = userInfoData.ByPassCard;
			userInfo.Indivisual = userInfoData.Indivisual;
			userInfo.ThreeOutStatus = userInfoData.ThreeOutStatus;
			userInfo.ThreeOutAccessAllowed = userInfoData.ThreeOutAccessAllowed;
			userInfo.JobCode = userInfoData.JobCode;
			userInfo.TimeScheduleCode = userInfoData.TimeScheduleCode;
			userInfo.APBStatus = userInfoData.APBStatus;
			userInfo.Message = userInfoData.Message;

			return userInfo;
		}
	}
}
