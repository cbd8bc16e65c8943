namespace AlviTro.Utils.Systray
{
	/// <summary>
	/// Stati che l'icona nella system tray notifica ai suoi gestori.
	/// </summary>
	public enum SystemTrayNotificationEventType
	{
		Showing,
		Hiding
	}
}
