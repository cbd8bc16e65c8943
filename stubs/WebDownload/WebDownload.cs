// Stand-in: sostituto minimo del componente di download esterno WebDownload, che non si
// puo' avere. Ha solo i membri che Aggiorna usa e scarica davvero con WebRequest (http:, file:).
using System.IO;
using System.Net;
using System.Threading;

namespace WebDownload
{
	/// <summary>
	/// Scarica RemoteFile in LocalFile su un thread proprio, notificando l'avanzamento.
	/// </summary>
	public class WebDownload
	{
		public delegate void DownloadStartedEventHandler();
		public delegate void DownloadCompleteEventHandler();
		public delegate void DownloadProgressEventHandler(int iByteCount, int iPosition, int iLength);

		public event DownloadStartedEventHandler DownloadStarted;
		public event DownloadCompleteEventHandler DownloadComplete;
		public event DownloadProgressEventHandler DownloadProgress;

		private string m_remoteFile = "";
		private string m_localFile = "";
		private int m_buffersize = 4096;
		private string m_threadName = "";
		private int m_fileLength = 0;
		private int m_filePosition = 0;
		//Contesto su cui vengono notificati gli eventi
		private SynchronizationContext m_contesto;

		public string RemoteFile
		{
			get{return m_remoteFile;}
			set{m_remoteFile = value;}
		}
		public string LocalFile
		{
			get{return m_localFile;}
			set{m_localFile = value;}
		}
		public int Buffersize
		{
			get{return m_buffersize;}
			set{m_buffersize = value;}
		}
		public string ThreadName
		{
			get{return m_threadName;}
			set{m_threadName = value;}
		}
		public int FileLength
		{
			get{return m_fileLength;}
		}
		public int FilePosition
		{
			get{return m_filePosition;}
		}

		public void ResetAll()
		{
			m_remoteFile = "";
			m_localFile = "";
			m_fileLength = 0;
			m_filePosition = 0;
		}

		/// <summary>
		/// Avvia lo scaricamento; gli eventi arrivano sul contesto del chiamante.
		/// </summary>
		public void DownloadToFile()
		{
			m_contesto = SynchronizationContext.Current;
			Thread thread = new Thread(new ThreadStart(scarica));
			thread.Name = m_threadName;
			thread.IsBackground = true;
			thread.Start();
		}

		private void scarica()
		{
			WebResponse risposta = WebRequest.Create(m_remoteFile).GetResponse();
			Stream origine = risposta.GetResponseStream();
			FileStream destinazione = File.Create(m_localFile);
			m_fileLength = (int)risposta.ContentLength;
			notifica(delegate { if(DownloadStarted != null) DownloadStarted(); });
			byte[] buffer = new byte[m_buffersize];
			int letti;
			while((letti = origine.Read(buffer, 0, buffer.Length)) > 0)
			{
				destinazione.Write(buffer, 0, letti);
				m_filePosition += letti;
				int byteLetti = letti, posizione = m_filePosition;
				notifica(delegate { if(DownloadProgress != null) DownloadProgress(byteLetti, posizione, m_fileLength); });
			}
			destinazione.Close();
			risposta.Close();
			notifica(delegate { if(DownloadComplete != null) DownloadComplete(); });
		}

		private void notifica(SendOrPostCallback evento)
		{
			m_contesto.Post(evento, null);
		}
	}
}
