/*
 * Wraps MessageBox for a fatal error, which also asks the application to exit, and for a yes/no
 * confirmation.
 */
using System.Windows.Forms;

namespace ImperoUpdater.Utils
{
	/// <summary>
	/// Descrizione di riepilogo per Msgs.
	/// </summary>
	public class Msgs
	{
		public Msgs()
		{
			
		}

		public static void showCriticalError(string testo, string titolo)
		{
			MessageBox.Show(testo+"\n\nContattare l'assistenza per avere ulteriori informazioni", titolo, MessageBoxButtons.OK, MessageBoxIcon.Error);
			Application.Exit();
		}

		public static DialogResult showConfirmationDialog(string testo)
		{
			// No is the default button, so pressing Enter declines.
			return MessageBox.Show(testo,"Attenzione", MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
		}
	}
}
