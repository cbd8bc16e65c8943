using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WebDownload;
using ImperoUpdater.Utils;
using ICSharpCode.SharpZipLib.Zip;


namespace ImperoUpdater
{
	/// <summary>
	/// Schermata principale per la gestione dell'aggiornamento.
	/// </summary>
	public class Aggiorna : System.Windows.Forms.Form
	{
		private int currentVersion;
		private int lastVersion;
		//Dichiaro la classe per la manipolazione dei dati in remoto
		private WebDownload.WebDownload myWebDownload = new WebDownload.WebDownload();
		//Dichiaro la console di output
		private Debug console;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chk1;
		private System.Windows.Forms.CheckBox chk2;
		/// <summary>
		/// Variabili di appoggio per la generazione della lista dei files da scaricare.
		/// </summary>
		private ArrayList listaDaScaricare = new ArrayList();
		private string[] lista;
		private int contatore=0;
		/// <summary>
		/// Variabile required by the Designer.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Costruttore.
		/// </summary>
		public Aggiorna(int currentVersion, int lastVersion, Debug console)
		{
			// The whole update runs from this constructor. Controls must exist and the handlers
			// must be attached before aggiorna, because it starts the first download.
			InitializeComponent();

			//Associo agli eventi del componente di dowload il metodo corretto
			myWebDownload.DownloadStarted += new WebDownload.WebDownload.DownloadStartedEventHandler(myWebDownload_DownloadStarted);
			myWebDownload.DownloadComplete += new WebDownload.WebDownload.DownloadCompleteEventHandler(myWebDownload_DownloadComplete);
			myWebDownload.DownloadProgress += new WebDownload.WebDownload.DownloadProgressEventHandler(myWebDownload_DownloadProgress);

			//Salvo il riferimento alla console
			this.console = console;
			//Salvo le informazioni di versione
			this.currentVersion = currentVersion;
			this.lastVersion = lastVersion;

			//Aggiorno l'interfaccia grafica
			chk1.Text = "Download da versione "+currentVersion.ToString()+" a versione "+lastVersion.ToString()+".";
			
			//Procedo
			aggiorna(this.currentVersion, this.lastVersion);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Visual Studio .NET
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chk2 = new System.Windows.Forms.CheckBox();
			this.chk1 = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chk2);
			this.groupBox1.Controls.Add(this.chk1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Stato dell\'aggiornamento";
			// 
			// chk2
			// 
			this.chk2.Enabled = false;
			this.chk2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chk2.Location = new System.Drawing.Point(16, 48);
			this.chk2.Name = "chk2";
			this.chk2.Size = new System.Drawing.Size(240, 16);
			this.chk2.TabIndex = 1;
			this.chk2.Text = "Copia dei files scompressi.";
			// 
			// chk1
			// 
			this.chk1.Enabled = false;
			this.chk1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chk1.Location = new System.Drawing.Point(16, 24);
			this.chk1.Name = "chk1";
			this.chk1.Size = new System.Drawing.Size(240, 16);
			this.chk1.TabIndex = 0;
			this.chk1.Text = "Download da versione X a versione Y.";
			// 
			// Aggiorna
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(290, 96);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Aggiorna";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Aggirnamento in corso...";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Funzione di aggiornamento principale.
		/// - scaricamento dati da server
		/// - scompressione dati
		/// - copia dei dati nella directory di installazione
		/// - rimozione elementi temp
		/// - aggiornamento del numero di versione.
		/// </summary>
		private void aggiorna(int da, int a)
		{
			//se la directory di lavoro non esiste, la creo
			if(!Directory.Exists(Setup.startupPath+"\\tmp"))
				Directory.CreateDirectory(Setup.startupPath+"\\tmp");

			//Genero la lista dei files da scaricare e la inserisco nella console
			for(int i=da+1; i<=a; i++)
			{
				// Patches are the consecutive versions after the current one; from 5 to 7 this
				// gives 6.zip and 7.zip. If a is not above da, the list is empty and the update
				// goes straight to unzipping and saving.
				listaDaScaricare.Add(i.ToString()+".zip");
				console.lista.Items.Add("Patch: "+i.ToString()+".zip", false);
			}

			//Salve in un array il contenuto della lista contando i files
			lista = (string[])listaDaScaricare.ToArray(typeof(string));
		
			//Simulo la ricezione del messaggio indicante la fine del trasferimento per
			//iniziare il download.
			myWebDownload_DownloadComplete();
		}

		/// <summary>
		/// Metodo di avvio della seconda fase di aggiornamento.
		/// </summary>
		private void vai()
		{
			chk1.Checked = true;
		}

		private void myWebDownload_DownloadStarted() 
		{ 
			console.prgBar.Minimum = 0; 
			console.prgBar.Maximum = myWebDownload.FileLength; 
			console.prgBar.Value = myWebDownload.FilePosition; 
		}

		/// <summary>
		/// Downloads run one at a time. Each completion marks the previous file as done and starts
		/// the next. aggiorna calls this once with contatore at 0 to start the chain. contatore is
		/// incremented after DownloadToFile, so contatore-1 is the file that just finished.
		/// </summary>
		private void myWebDownload_DownloadComplete() 
		{
			// Segno come completato il file scaricato in precedenza.
			if(contatore>0)
				console.lista.SetItemChecked(contatore-1,true);

			//Continuo il trasferimento fino a che ci sono elementi presenti in lista
			if(contatore<listaDaScaricare.Count)
			{
				//Genero la versione "parlante" e visibile dei contatori
				int cont = contatore+1;
						
				//Inizializzo la variabile del client http
				myWebDownload.ResetAll();
				// For version 6 this requests <url>/updater/6.zip and saves it to tmp\6.zip.
				myWebDownload.RemoteFile = Principale.setup.url+"/updater/"+lista[contatore];
				myWebDownload.Buffersize = 15000;
				myWebDownload.ThreadName = "MyDownload";
				//Preparo il downloader
				console.prgBar.Value =  console.prgBar.Minimum;
				myWebDownload.LocalFile = Setup.startupPath+"/tmp/"+lista[contatore];

				//Aggiorno la console
				console.lblTotale.Text = cont+" / "+listaDaScaricare.Count;
				console.lblFile.Text = lista[contatore];
				console.lblScaricati.Text = "0";
				console.lblDaScaricare.Text = "0";
				//Avvio il download del file
				myWebDownload.DownloadToFile();
				//Incremento il contatore
				contatore++;
			}
			else
			{
				//Quando ho terminato,procedo alla fase di scompressione.
				vai();
				// Runs only after every listed file has completed. It reopens the files by the
				// same version range used to build the list.
				scomprimi();
				//...e al successivo aggiustamento del file di setup.
				aggiornaSetup();
			}
		} 

		private void myWebDownload_DownloadProgress(int iByteCount, int iPosition, int iLength) 
		{
			//faccio i calcoli in megabyte
			float mbScaricati = iPosition/1024f/1024f;
			// Bytes to megabytes; 1572864 bytes shows as 1.5.
			float mbDaScaricare = iLength/1024f/1024f;
			//Aggiorno la progress bar
			console.prgBar.Value = myWebDownload.FilePosition;
			//Visualizzo le informazioni
			console.lblDaScaricare.Text = Convert.ToString(mbDaScaricare);
			console.lblScaricati.Text = Convert.ToString(mbScaricati);
		}

		private void scomprimi()
		{
			//controllo i files zip scaricati e li scompatto nella cartella di installazione
			for(int i=currentVersion+1; i<=lastVersion; i++)
			{
				// Throws if a patch file is missing from tmp.
				using(ZipInputStream s = new ZipInputStream(File.OpenRead(Setup.startupPath+"\\tmp\\"+i.ToString()+".zip")))
				{
					ZipEntry theEntry;
					while ((theEntry = s.GetNextEntry()) != null)
					{
						// Entries whose full path falls outside the installation folder, such as
						// one named "..\x", are skipped.
						string destinazione = Setup.startupPath+"\\"+theEntry.Name;
						//Estraggo solo i files che restano nella cartella di installazione
						if(!staNellaCartella(Setup.startupPath+"\\", destinazione))
							continue;
						//Creo le cartelle che mancano; le voci di sola cartella non hanno altro da estrarre
						Directory.CreateDirectory(Path.GetDirectoryName(destinazione));
						// A directory entry needs only its folder created.
						if(theEntry.IsDirectory)
							continue;
						//Se i files esistono li cancello
						if(File.Exists(destinazione))
							File.Delete(destinazione);
						using(FileStream streamWriter = File.Create(destinazione))
						{
							int size;
							byte[] data = new byte[2048];
							while(true)
							{
								// Copies in 2048-byte blocks until Read returns 0, the end of this
								// entry.
								size = s.Read(data, 0, data.Length);
								if (size > 0) 
								{
									streamWriter.Write(data, 0, size);
								} 
								else 
								{
									break;
								}
							}
							streamWriter.Close();
						}

					}
					s.Close();
				}
			}

			//Aggiorno l'interfaccia grafica
			chk2.Checked = true;
		}

		private static bool staNellaCartella(string cartella, string percorso)
		{
			string radice = Path.GetFullPath(cartella);
			// The trailing separator keeps "C:\app" from matching "C:\app2\x". The comparison
			// ignores case.
			if(!radice.EndsWith(Path.DirectorySeparatorChar.ToString()))
				radice += Path.DirectorySeparatorChar;
			return Path.GetFullPath(percorso).StartsWith(radice, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A new Setup rereads init.xml, so url and client are written back unchanged and only the
		/// version moves to lastVersion.
		/// </summary>
		private void aggiornaSetup()
		{
			Setup setup = new Setup();
			setup.currentVersion = lastVersion;
			setup.save();
			console.Close();
			this.Close();
		}

	}
}
