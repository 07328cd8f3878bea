// Stand-in for the LZMA SDK's coder (SevenZip.Compression.LZMA Encoder / Decoder, SevenZip.CoderPropID):
// the stream is the LZMA SDK's own, 5 property bytes then the data, coded by SharpCompress's LZMA.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	public enum CoderPropID { }
}

namespace SevenZip.Compression.LZMA
{
	public class Encoder : IWriteCoderProperties
	{
		static readonly LzmaEncoderProperties msProps = new LzmaEncoderProperties(true);

		public void WriteCoderProperties(Stream outStream)
		{
			using (var lz = new LzmaStream(msProps, false, Stream.Null)) outStream.Write(lz.Properties, 0, lz.Properties.Length);
		}

		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			using (var lz = new LzmaStream(msProps, false, outStream)) inStream.CopyTo(lz);
		}
	}

	public class Decoder : ISetDecoderProperties
	{
		readonly SharpCompress.Compressors.LZMA.Decoder mDecoder = new SharpCompress.Compressors.LZMA.Decoder();

		public void SetDecoderProperties(byte[] properties) { mDecoder.SetDecoderProperties(properties); }

		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			mDecoder.Code(inStream, outStream, inSize, outSize, null);
		}
	}
}
