// Stand-in for the UTNotifications push plug-in. Initialize registers with no real provider: on
// the next frame it raises OnSendRegistrationId once with a provider name and a fresh id, as a
// provider's registration answer does. No notifications arrive here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class ReceivedNotification
	{
	}

	public class Manager
	{
		public static Manager Instance { get; } = new Manager();

		public event System.Action<string, string> OnSendRegistrationId;
#pragma warning disable 0067
		public event System.Action<IList<ReceivedNotification>> OnNotificationsReceived;
#pragma warning restore 0067

		public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
		{
			string id = Guid.NewGuid().ToString("N");
			Host.Later(() => OnSendRegistrationId?.Invoke("local", id));
			return true;
		}

		public bool NotificationsEnabled()
		{
			return true;
		}
	}
}
