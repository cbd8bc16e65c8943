using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace ImperoUpdater.Utils
{
	/// <summary>
	/// Classe di gestione del file impostazioni.
	/// </summary>
	public class Setup
	{
		public static string startupPath;
		private string m_url = "";
		private string m_client = "";
		private int m_currentVersion = 0;
		public string url
		{
			get{return m_url;}
			set{m_url = value;}
		}

		public int currentVersion
		{
			get{return m_currentVersion;}
			set{m_currentVersion = value;}
		}
		public string client
		{
			get{return m_client;}
			set{m_client = value;}
		}


		/// <summary>
		/// Costruttore.
		/// </summary>
		public Setup()
		{
			//Apro il file delle impostazioni
			if(!File.Exists(startupPath + "\\init.xml"))
			{
				//Application.Exit non ferma il costruttore: senza file non leggo nulla
				Msgs.showCriticalError("File di configurazione inesistente.", "Errore critico");
				// Without the file, url and client stay "" and the version stays 0.
				return;
			}
			XmlTextReader xmlReader = new XmlTextReader(startupPath + "\\init.xml");
			// No external resources are resolved while reading the file.
			xmlReader.XmlResolver = null;
			// These three reads step over the declaration and the whitespace to reach the setup
			// element. They rely on the layout that save writes.
			xmlReader.Read();//Salto inizio
			xmlReader.Read();//Salto l'intestazione
			xmlReader.Read();//salto la tabulazione
			m_url = xmlReader.GetAttribute("url");
			// A missing curver gives null, which Convert.ToInt32 turns into 0.
			m_currentVersion = Convert.ToInt32(xmlReader.GetAttribute("curver"));
			m_client = xmlReader.GetAttribute("client");
			xmlReader.Close();
		}

		public void save()
		{
			StreamWriter fp = new StreamWriter(startupPath + "\\init.xml", false, Encoding.UTF8);
			fp.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
			fp.WriteLine();
			// Escaping keeps quotes or & in url and client from breaking the attribute.
			fp.WriteLine("<setup url=\"" + SecurityElement.Escape(url) + "\" curver=\"" + currentVersion.ToString() + "\" client=\"" + SecurityElement.Escape(client) + "\"/>");
			fp.Close();
		}
	}
}
