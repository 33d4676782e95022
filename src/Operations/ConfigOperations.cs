/*
 * Wraps device configuration, door and firmware calls on the shared connection's Client, and
 * passes the connection's Lock on every call. Every public method calls CheckConnection first,
 * then makes one Client call inside a try block. Specific not-found or rejected replies become
 * ArgumentException, and all other exceptions go to the connection's HandleException. When
 * HandleException returns instead of throwing, the method falls through to a fallback value: -1,
 * null, an empty string or false. The typed config getters and setters differ only in the type
 * name passed to GetConfig or SetConfig and in which ConfigData slot they read or fill.
 */
using System;
using System.ServiceModel;
using AlraTo.UMXClient.Entities;
using AlraTo.UMXClient.Packets;

namespace AlraTo.UMXClient.Operations
{
	internal class ConfigOperations : OperationsBase
	{
		/// <summary>
		/// Stores the shared connection in the inherited field that every method below reads for
		/// its Client and Lock.
		/// </summary>
		public ConfigOperations(UMXLockingConnection emaLockingConnection)
		{
			_emaLockingConnection = emaLockingConnection;
		}

		/// <summary>
		/// Current door status.
		/// </summary>
		/// <returns>int value. -1 is failed</returns>
		public int CurDoorStatus()
		{
			CheckConnection();

			try
			{
				// The raw curDoorStatus integer is returned unchanged, so a reply that itself held
				// -1 would look the same as the handled-failure fallback below.
				CurDoorStatusResponse curDoorStatusResponse = _emaLockingConnection.Client.CurDoorStatus(_emaLockingConnection.Lock);

				return curDoorStatusResponse.curDoorStatus;
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			// Reached only when HandleException returns without throwing.
			return -1;
		}

        /// <summary>
        /// 출입문 상태를 가지고 온다.
        /// </summary>
        public DoorStatusResponse GetDoorStatus()
		{
			CheckConnection();
			try
			{
				// Returns the whole DoorStatusResponse as received, with its door sensor, relay,
				// rte and tamper integers.
				return _emaLockingConnection.Client.GetDoorStatus(_emaLockingConnection.Lock);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			// Fallback after a handled exception, so callers must check for null.
			return null;
		}

		/// <summary>
		/// 출입문 개폐
		/// </summary>
		/// <param name="forced">true / false</param>
		/// <param name="duration">출입문 개방 시간</param>
		public void Relay(bool forced, int duration)
		{
			CheckConnection();
			try
			{
				// forced and duration are passed through unchanged, and duration's range is not
				// checked here.
				_emaLockingConnection.Client.Relay(_emaLockingConnection.Lock, forced, duration);
			}
			catch (ProtocolException e)
			{
				// A relay rejection arrives as a ProtocolException whose message contains 417 and
				// is reported as the relay being disabled. The ArgumentException leaves the method
				// because a throw inside one catch clause is not caught by the sibling catch
				// (Exception) clause.
				if (e.Message.Contains("417"))
				{
					throw new ArgumentException("Relay is disabled.");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}


		}

		public string GetConfigString(String title)
		{
			// The empty-string fallback means a stored empty value and a handled failure look the
			// same to the caller.
			String resultValue = "";

			CheckConnection();

			try
			{
				// The third argument names the value type, and the reply is read only from
				// valString, whatever the other slots hold.
				ConfigData configData = _emaLockingConnection.Client.GetConfig(_emaLockingConnection.Lock, title, "string");
				resultValue = configData.valString;
			}
			catch (EndpointNotFoundException e)
			{
				// A missing title arrives as EndpointNotFoundException with 404 in the inner
				// message and becomes an ArgumentException naming the title. Other endpoint
				// failures go to HandleException.
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Config string value with title \"" + title + "\" does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return resultValue;
		}

		/// <summary>
		/// 단말기 설정 값을 가져 온다.
		/// </summary>
		public int GetConfigInt(String title)
		{
			// With a -1 fallback, a stored int of -1 cannot be told apart from a handled failure.
			int resultValue = -1;

			CheckConnection();

			try
			{
				ConfigData configData = _emaLockingConnection.Client.GetConfig(_emaLockingConnection.Lock, title, "int");
				resultValue = configData.valInt;
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Config int value with title \"" + title + "\" does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return resultValue;
		}

		public float GetConfigFloat(String title)
		{
			// Same fallback as GetConfigInt, here as -1.0f.
			float resultValue = -1;

			CheckConnection();

			try
			{
				ConfigData configData = _emaLockingConnection.Client.GetConfig(_emaLockingConnection.Lock, title, "float");

				resultValue = configData.valFloat;
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Config float value with title \"" + title + "\" does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return resultValue;
		}

		public bool GetConfigBool(String title)
		{
			// false is both the fallback and a valid setting, so a handled failure reads as a
			// stored false.
			bool resultValue = false;

			CheckConnection();

			try
			{
				ConfigData configData = _emaLockingConnection.Client.GetConfig(_emaLockingConnection.Lock, title, "bool");

				resultValue = configData.valBool;
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Config bool value with title \"" + title + "\" does not exist");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return resultValue;
		}

		public void SetConfigString(String title, string value)
		{
			CheckConnection();

			try
			{
				// Only valString is filled. The title travels as a separate argument and stays
				// null in the body, while the other slots keep their defaults.
				ConfigData configData = new ConfigData();
				configData.valString = value;

				_emaLockingConnection.Client.SetConfig(_emaLockingConnection.Lock, title, "string", configData);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					// A 404 on set reports both inputs, e.g. title "a" and value "b" give: Config
					// string value with title: "a", value: "b" is not set.
					throw new ArgumentException("Config string value with title: \"" + title + "\", value: \"" + value + "\" is not set");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		public void SetConfigInt(String title, int value)
		{
			CheckConnection();

			try
			{
				ConfigData configData = new ConfigData();
				// Only valInt is filled, so the body's string slot is null and the float and bool
				// slots are 0f and false.
				configData.valInt = value;

				_emaLockingConnection.Client.SetConfig(_emaLockingConnection.Lock, title, "int", configData);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Config int value with title: \"" + title + "\", value: \"" + value + "\" is not set");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		public void SetConfigFloat(String title, float value)
		{
			CheckConnection();

			try
			{
				ConfigData configData = new ConfigData();
				configData.valFloat = value;

				_emaLockingConnection.Client.SetConfig(_emaLockingConnection.Lock, title, "float", configData);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					// The float is turned into text by string concatenation, which formats it with
					// the current culture.
					throw new ArgumentException("Config float value with title: \"" + title + "\", value: \"" + value + "\" is not set");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		public void SetConfigBool(String title, bool value)
		{
			CheckConnection();

			try
			{
				ConfigData configData = new ConfigData();
				configData.valBool = value;

				_emaLockingConnection.Client.SetConfig(_emaLockingConnection.Lock, title, "bool", configData);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Config bool value with title: \"" + title + "\", value: \"" + value + "\" is not set");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Copies all five ConfigData fields into a Config entity, one field at a time, without
		/// touching the connection.
		/// </summary>
		private Config ConvertConfigData(ConfigData configData)
		{
			Config config = new Config();

			config.title = configData.title;
			config.valString = configData.valString;
			config.valInt = configData.valInt;
			config.valFloat = configData.valFloat;
			config.valBool = configData.valBool;

			return config;
		}

        /// <summary>
        /// Upload Firmware.
        /// </summary>
        public void UploadFW(bool forceUpdate)
        {
            CheckConnection();
            try
            {
                // false starts a normal update and true a forced one. Both calls take only the
                // Lock, and the firmware bytes go through the Send methods below.
                if (!forceUpdate)
                    _emaLockingConnection.Client.StartUpdateFW(_emaLockingConnection.Lock);
                else
                    _emaLockingConnection.Client.StartForceUpdateFW(_emaLockingConnection.Lock);
            }
            catch (EndpointNotFoundException e)
            {
                if (e.InnerException.Message.Contains("404"))
                {
                    throw new ArgumentException("Fail to upload firmware.");
                }
                _emaLockingConnection.HandleException(e);
            }
            catch (Exception e)
            {
                _emaLockingConnection.HandleException(e);
            }
        }

		/// <summary>
		/// The Client call takes size before data, the reverse of this method's parameter order.
		/// Both are strings, so no size is computed or checked here.
		/// </summary>
		public void SendDataForUpdateFW(string data, string size)
		{
			CheckConnection();
			try
			{
				_emaLockingConnection.Client.SendDataForUpdateFW(_emaLockingConnection.Lock, size, data);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Fail to send data for update fw.");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

		/// <summary>
		/// Sends the final chunk with its own size and the total size, and returns the device's
		/// FileData reply, or null after a handled failure.
		/// </summary>
		public FileData SendLastDataForUpdateFW(string data, string size, string totalSize)
		{
			CheckConnection();
			try
			{
				return _emaLockingConnection.Client.SendLastDataForUpdateFW(_emaLockingConnection.Lock, size, totalSize,
					data);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Fail to send last data for update fw.");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return null;
		}

        /// <summary>
        /// Forced-update counterpart of SendDataForUpdateFW, with the same swapped size and data
        /// order in the Client call.
        /// </summary>
        public void SendDataForForceUpdateFW(string data, string size)
        {
			CheckConnection();
			try
			{
				_emaLockingConnection.Client.SendDataForForceUpdateFW(_emaLockingConnection.Lock, size, data);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Fail to send data for force update fw.");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
		}

        /// <summary>
        /// Forced-update counterpart of SendLastDataForUpdateFW, returning null after a handled
        /// failure.
        /// </summary>
        public FileData SendLastDataForForceUpdateFW(string data, string size, string totalSize)
        {
			CheckConnection();
			try
			{
				return _emaLockingConnection.Client.SendLastDataForForceUpdateFW(_emaLockingConnection.Lock, size, totalSize,
					data);
			}
			catch (EndpointNotFoundException e)
			{
				if (e.InnerException.Message.Contains("404"))
				{
					throw new ArgumentException("Fail to send last data for force update fw.");
				}
				_emaLockingConnection.HandleException(e);
			}
			catch (Exception e)
			{
				_emaLockingConnection.HandleException(e);
			}
			return null;
		}
    }
}
