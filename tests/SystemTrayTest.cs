/*
 * Checks that a handler reads back, through State, the value given to
 * SystemTrayNotificationEventArgs.
 */
using System;
using AlviTro.Utils.Systray;
using Xunit;

public class SystemTrayTest
{
	[Fact]
	public void IlGestoreRiceveLoStato()
	{
		// It starts at Showing, so only the Hiding passed in can make the assertion pass.
		SystemTrayNotificationEventType ricevuto = SystemTrayNotificationEventType.Showing;
		EventHandler<SystemTrayNotificationEventArgs> gestore = delegate(object sender, SystemTrayNotificationEventArgs e) { ricevuto = e.State; };
		gestore(this, new SystemTrayNotificationEventArgs(SystemTrayNotificationEventType.Hiding));
		Assert.Equal(SystemTrayNotificationEventType.Hiding, ricevuto);
	}
}
