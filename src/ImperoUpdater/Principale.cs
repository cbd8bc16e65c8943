using System;
using System.Net;
using System.Windows.Forms;
using ImperoUpdater.Utils;

namespace ImperoUpdater
{
	/// <summary>
	/// Avvio dell'aggiornamento.
	/// </summary>
	public class Principale
	{
		public static Setup setup;

		[STAThread]
		static void Main()
		{
			Setup.startupPath = Application.StartupPath;
			setup = new Setup();
			//Senza init.xml l'errore critico e' gia' stato mostrato: termino
			if(setup.url == "")
				return;
			//Chiedo al server l'ultima versione disponibile
			int ultimaVersione = Convert.ToInt32(new WebClient().DownloadString(setup.url + "/updater/version.txt").Trim());
			if(ultimaVersione <= setup.currentVersion)
			{
				MessageBox.Show("Nessun aggiornamento disponibile.", "Aggiornamento");
				return;
			}
			if(Msgs.showConfirmationDialog("E' disponibile la versione " + ultimaVersione + ". Procedere con l'aggiornamento?") != DialogResult.Yes)
				return;
			//Mostro la console e avvio l'aggiornamento
			Debug console = new Debug();
			console.Show();
			Application.Run(new Aggiorna(setup.currentVersion, ultimaVersione, console));
		}
	}
}
