// Stand-in for the video renderer behind MultiPageControl.MVControl, a device driver that cannot
// be had here. It remembers the configuration file and whether it plays, and says so on the
// console; it shows no video.
using System;
using System.IO;

namespace VideoRenderer
{
	public class MVControl
	{
		private string m_configFile = "";
		private bool m_playing;

		public string ConfigFile
		{
			get { return m_configFile; }
			set { m_configFile = value; }
		}

		public bool Playing
		{
			get { return m_playing; }
		}

		public void LoadConfig()
		{
			Console.WriteLine("Video stand-in: configuration " + m_configFile + (File.Exists(m_configFile) ? " loaded" : " not found, no video device"));
		}

		public void Start()
		{
			m_playing = true;
			Console.WriteLine("Video stand-in: playing (no video device)");
		}

		public void Stop()
		{
			m_playing = false;
			Console.WriteLine("Video stand-in: stopped");
		}
	}
}
