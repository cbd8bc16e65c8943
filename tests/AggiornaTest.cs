/*
 * Two xUnit tests drive the updater through its windows. The first builds a server folder of zip
 * patches in a temp directory and runs Aggiorna from version 0 to 2 under Application.Run. It then
 * checks the extracted files, the console list and the saved init.xml. The second points Setup at
 * an empty folder and expects a window titled "Errore critico" and an empty url. Both set the
 * static Setup.startupPath before creating a Setup.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using ImperoUpdater;
using ImperoUpdater.Utils;
using Xunit;

//Setup.startupPath e' statico: i test non girano in parallelo
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AggiornaTest
{
	[Fact]
	public void ScaricaEScompattaLePatchEAggiornaLaVersione()
	{
		// Each run gets a fresh GUID folder: radice/installazione is the install and
		// radice/server/updater holds the patches.
		string radice = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		string cartella = Path.Combine(radice, "installazione");
		Directory.CreateDirectory(cartella);
		Directory.CreateDirectory(Path.Combine(radice, "server/updater"));
		creaPatch(Path.Combine(radice, "server/updater/1.zip"), "comune.txt", "uno.txt", "cartella/", "cartella/dentro.txt");
		creaPatch(Path.Combine(radice, "server/updater/2.zip"), "comune.txt", "../fuori.txt", "nuova/sotto.txt");
		//Parto dall'init.xml che accompagna l'eseguibile
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "init.xml"), Path.Combine(cartella, "init.xml"));
		Setup.startupPath = cartella;
		Principale.setup = new Setup();
		// A file: URI, so the patches are read from disk and not over the network.
		Principale.setup.url = new Uri(Path.Combine(radice, "server")).AbsoluteUri;
		Principale.setup.client = "cliente";
		Principale.setup.save();

		Debug console = new Debug();
		console.Show();
		// Going from 0 to 2 means both patches are expected to be applied.
		Aggiorna aggiorna = new Aggiorna(0, 2, console);
		//Se l'aggiornamento si blocca chiudo le finestre: le verifiche che seguono falliscono
		Timer limite = new Timer();
		limite.Interval = 20000;
		limite.Tick += delegate { console.Close(); aggiorna.Close(); };
		limite.Start();
		Application.Run(aggiorna);
		limite.Stop();

		Assert.Equal("1.zip", File.ReadAllText(Path.Combine(cartella, "uno.txt")));
		// comune.txt holds "2.zip", so patch 2 was applied after patch 1.
		Assert.Equal("2.zip", File.ReadAllText(Path.Combine(cartella, "comune.txt")));
		Assert.Equal("1.zip", File.ReadAllText(Path.Combine(cartella, "cartella", "dentro.txt")));
		Assert.Equal("2.zip", File.ReadAllText(Path.Combine(cartella, "nuova", "sotto.txt")));
		Assert.False(File.Exists(Path.Combine(radice, "fuori.txt")));
		Assert.True(console.lista.GetItemChecked(0) && console.lista.GetItemChecked(1));
		// A new Setup reads init.xml again from cartella. This checks what Aggiorna saved,
		// including the url and client written before it ran.
		Setup letto = new Setup();
		Assert.Equal(2, letto.currentVersion);
		Assert.Equal(Principale.setup.url, letto.url);
		Assert.Equal("cliente", letto.client);
	}

	[Fact]
	public void SenzaInitXmlMostraLErroreCritico()
	{
		Setup.startupPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		string titolo = null;
		Timer timer = new Timer();
		timer.Interval = 200;
		// The Setup constructor below blocks on a modal window, but that window's message loop
		// still runs this timer. The tick records the first open form's title and closes it, so
		// the constructor can return.
		timer.Tick += delegate
		{
			if(Application.OpenForms.Count > 0)
			{
				titolo = Application.OpenForms[0].Text;
				Application.OpenForms[0].Close();
			}
		};
		timer.Start();
		//Dopo il messaggio il costruttore si ferma senza leggere nulla
		Assert.Equal("", new Setup().url);
		timer.Stop();
		//Smaltisco l'uscita chiesta da Application.Exit, che chiuderebbe il prossimo Application.Run
		Application.DoEvents();
		Assert.Equal("Errore critico", titolo);
	}

	//Ogni file della patch contiene il nome della patch
	private static void creaPatch(string percorso, params string[] nomi)
	{
		// Entry names are stored as given, including ../ and a trailing-slash folder. Close
		// finishes the archive and the file.
		ZipOutputStream zip = new ZipOutputStream(File.Create(percorso));
		foreach(string nome in nomi)
		{
			zip.PutNextEntry(new ZipEntry(nome));
			byte[] dati = System.Text.Encoding.ASCII.GetBytes(Path.GetFileName(percorso));
			zip.Write(dati, 0, dati.Length);
		}
		zip.Close();
	}
}
