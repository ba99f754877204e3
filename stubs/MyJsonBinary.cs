// Replacement for the outside MyJsonBinary reader (not the original): the config, layout and
// atlas files that it reads are stored here as UTF-8 JSON text, so the data files stay readable.
using System.IO;
using System.Text;

public class MyJsonBinary
{
	public static MyJson.IJsonNode Read(Stream stream)
	{
		using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
		{
			return MyJson.MyJson.Parse(reader.ReadToEnd());
		}
	}
}
