using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Compresses stored text: GZip of its UTF-8 bytes, written as base64 so it stays one line of plain text.
/// The empty string stays empty both ways.
/// </summary>
public static class Zip {
	public static string Compress(string text) {
		if (string.IsNullOrEmpty(text)) return string.Empty;
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		using (MemoryStream output = new MemoryStream()) {
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) {
				gzip.Write(bytes, 0, bytes.Length);
			}
			return Convert.ToBase64String(output.ToArray());
		}
	}

	public static string Decompress(string text) {
		if (string.IsNullOrEmpty(text)) return string.Empty;
		using (MemoryStream input = new MemoryStream(Convert.FromBase64String(text.Trim())))
		using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8)) {
			return reader.ReadToEnd();
		}
	}
}
