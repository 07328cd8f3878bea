/*
 * Prepares byte buffers for transport: GetSendBuffer XOR-encrypts them with a 16-byte key, while
 * GetReceiveBuffer XOR-decrypts and then LZMA-decompresses them. A static test flag makes both
 * paths return the input unchanged. Compress and Decompress share one layout, a 5-byte properties
 * header followed by the coded stream with no length field, so the caller must supply the
 * decompressed size.
 */
using System;
using System.IO;
using SevenZip.Compression.LZMA;
using SevenZip;
using UnityEngine;

public class SecurityUtility
{
    /// <summary>
    /// 是否开启测试，开启后将不使用加密和压缩
    /// </summary>
    private static bool mIsTestEvn = false;
    /// <summary>
    /// Static flag shared by every caller; the setter logs each new value before storing it.
    /// </summary>
    public static bool isTestEvn
    {
        get
        {
            return mIsTestEvn;
        }
        set
        {
            Utility.Log(">>>>>>>>>>>>isTestEvn=" + value);
            mIsTestEvn = value;
        }
    }

    public static byte[] GetSendBuffer(byte[] buffer)
    {
        if (isTestEvn) return buffer;
        byte[] tempBuffer =  Encrypt(buffer);
        return tempBuffer;
    }

    public static byte[] GetReceiveBuffer(byte[] buffer, int outSize)
    {
        // Decryption runs before decompression, so the received bytes must be the encrypted form
        // of Compress output.
        if (isTestEvn) return buffer;
        byte[] tempBuffer = Decrypt(buffer);
        byte[] resBuffer = Decompress(tempBuffer, outSize);
        return resBuffer;
    }

    /// <summary>
    /// 当前压缩使用LZMA工具实现
    /// </summary>
    public static byte[] Compress(byte[] inputBuff)
    {
        Utility.Log("PluginGetFreeMemory Compress begin : " + Utility.PluginGetFreeMemory());
        MemoryStream inStream = new MemoryStream(inputBuff);
        MemoryStream outStream = new MemoryStream();
        Encoder encoder = new Encoder();
        encoder.WriteCoderProperties(outStream);
        // Passing -1 for both sizes lets the encoder read the input to its end; the properties
        // written just before form the 5-byte header Decompress reads back.
        encoder.Code(inStream, outStream, -1, -1, null);
        byte[] outBuff = outStream.ToArray();
        inStream.Flush();
        inStream.Close();
        inStream = null;
        outStream.Flush();
        outStream.Close();
        outStream = null;
        encoder = null;
        Utility.Log("PluginGetFreeMemory Compress begin : " + Utility.PluginGetFreeMemory());
        return outBuff;
    }

    public static byte[] Decompress(byte[] inputBuff, int outSize)
    {
        Utility.Log("PluginGetFreeMemory Decompress begin : " + Utility.PluginGetFreeMemory());
        MemoryStream inStream = new MemoryStream(inputBuff);
        MemoryStream outStream = new MemoryStream();
        byte[] dprop = new byte[5];
        // Reads the 5-byte properties header; a shorter input throws instead of decoding.
        if (inStream.Read(dprop, 0, 5) != 5)
            throw (new Exception("input .lzma is too short"));
        Decoder decoder = new Decoder();
        decoder.SetDecoderProperties(dprop);
        // Everything after the header counts as coded data, and outSize tells the decoder how many
        // bytes to produce because the stream holds no length.
        long compressedSize = inStream.Length - inStream.Position;
        decoder.Code(inStream, outStream, compressedSize, outSize, null);
        byte[] outBuff = outStream.ToArray();
        inStream.Flush();
        inStream.Close();
        inStream = null;
        outStream.Flush();
        outStream.Close();
        outStream = null;
        decoder = null;
        Utility.Log("PluginGetFreeMemory Decompress end : " + Utility.PluginGetFreeMemory());
        return outBuff;
    }

    public static byte[] Encrypt(byte[] inputBuff)
    {
        byte[] keyBuffer = PubKey();
        int count = 0;
        byte[] outBuff = new byte[inputBuff.Length];
        for (int i = 0; i < inputBuff.Length; i++)
        {
            // Key bytes repeat every 16 input bytes, so input index 17 uses key index 1; XOR of
            // two bytes stays within 0..255, so Convert.ToByte cannot overflow.
            outBuff[i] = Convert.ToByte(inputBuff[i] ^ keyBuffer[(i + count) % keyBuffer.Length]);
        }
        return outBuff;
    }

    public static byte[] Decrypt(byte[] inputBuff)
    {
        byte[] keyBuffer = PubKey();
        int count = 0;
        byte[] outBuff = new byte[inputBuff.Length];
        for (int i = 0; i < inputBuff.Length; i++)
        {
            // Same XOR as Encrypt, so applying Decrypt to Encrypt output with the same key
            // restores the original bytes.
            outBuff[i] = Convert.ToByte(inputBuff[i] ^ keyBuffer[(i + count) % keyBuffer.Length]);
        }
        return outBuff;
    }

    public static byte[] PubKey()
    {
        byte[] keyBuffer = new byte[16];
        int[] keyArray = new int[8]{ 0, 0, 0, 0, 0, 0, 0, 0 };
        int[] keyArray2 = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < 8; i++)
        {
            // The first array fills key bytes 0 to 7 and the second fills bytes 8 to 15;
            // Convert.ToByte throws OverflowException for any entry outside 0..255.
            keyBuffer[i] = Convert.ToByte(keyArray[i]);
        }
        for (int j = 0; j < 8; j++)
        {
            keyBuffer[j + 8] = Convert.ToByte(keyArray2[j]);
        }
        return keyBuffer;
    }
}
