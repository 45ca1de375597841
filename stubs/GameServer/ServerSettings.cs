// Stand-in for the game's server: its settings (ports) and data folder.
using System.IO;
using System.Text.Json;

namespace GameServerStub
{
	// data/settings.json: { "tcpPort": 9000, "httpPort": 8080, ... }; root keeps the whole document.
	public class ServerSettings
	{
		public int tcpPort = 9000;
		public int httpPort = 8080;
		public JsonElement root;

		public static ServerSettings Load(string dataDir)
		{
			ServerSettings s = new ServerSettings();
			string path = Path.Combine( dataDir, "settings.json" );
			if ( !File.Exists( path ) )
			{
				return s;
			}
			using ( JsonDocument doc = JsonDocument.Parse( File.ReadAllText( path ) ) )
			{
				s.root = doc.RootElement.Clone();
			}
			JsonElement v;
			if ( s.root.TryGetProperty( "tcpPort", out v ) )
			{
				s.tcpPort = v.GetInt32();
			}
			if ( s.root.TryGetProperty( "httpPort", out v ) )
			{
				s.httpPort = v.GetInt32();
			}
			return s;
		}
	}
}
