/*
 * Carries a SystemTrayNotificationEventType as event data; it is set once in the constructor and
 * read through State only.
 */
using System;
using System.Windows.Forms;

namespace AlviTro.Utils.Systray
{
	#region Events used with SystemTray

	public class SystemTrayNotificationEventArgs : EventArgs
	{
		private SystemTrayNotificationEventType state;

		public SystemTrayNotificationEventArgs(SystemTrayNotificationEventType state)
		{
			this.state = state;
		}

		public SystemTrayNotificationEventType State
		{
			get { return state; }
		}		
	}
	#endregion
}
