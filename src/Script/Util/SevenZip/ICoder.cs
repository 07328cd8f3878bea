using System.IO;

namespace SevenZip
{
  public interface ICodeProgress
  {
    /// <summary>
    /// Callback progress.
    /// </summary>
    /// <param name="inSize">
    /// Input size. -1 if unknown.
    /// </param>
    /// <param name="outSize">
    /// Output size. -1 if unknown.
    /// </param>
    void SetProgress(long inSize, long outSize);
  };
  public interface ISetDecoderProperties
  {
    void SetDecoderProperties(byte[] properties);
  }
  public interface ISetCoderProperties
  {
    void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
  }
  public interface IWriteCoderProperties
  {
    void WriteCoderProperties(Stream outStream);
  }
}
