/*
 * Fixed-size circular byte buffer shared by two threads. mRead and mWrite are offsets that wrap at
 * the array length, and mCount holds the stored byte count, which separates full from empty when
 * the offsets are equal. A reader looks at a block and then calls ReadMove. A writer either copies
 * data in with WriteDatas or fills the space from WaitGetFreeMem and then calls WriteMove. Every
 * change to the offsets and count happens under mLock.
 */
using System.Threading;

// TcpSocket的收发环形缓冲: 一个线程写入(WriteDatas / WaitGetFreeMem+WriteMove), 另一个线程读出(GetDatas / GetSizeDatas + ReadMove)
public class RingBuffer
{
	private byte[] mBuff;
	private int mRead;
	private int mWrite;
	private int mCount;
	private System.Object mLock = new System.Object();

	public RingBuffer(int size)
	{
		mBuff = new byte[size];
	}

	public bool HasDatas(int size)
	{
		return mCount >= size;
	}

	// 写入全部数据(空间不足时丢弃并报错)
	public bool WriteDatas(byte[] datas)
	{
		lock (mLock)
		{
			if (mBuff.Length - mCount < datas.Length)
			{
				Utility.LogError("RingBuffer overflow: " + datas.Length);
				return false;
			}
			// Split copy: with a 10-byte array, mWrite at 8 and 5 new bytes, 2 bytes go to the end
			// and 3 to the start, and mWrite becomes 3.
			int first = System.Math.Min(datas.Length, mBuff.Length - mWrite);
			System.Array.Copy(datas, 0, mBuff, mWrite, first);
			System.Array.Copy(datas, first, mBuff, 0, datas.Length - first);
			mWrite = (mWrite + datas.Length) % mBuff.Length;
			mCount += datas.Length;
		}
		return true;
	}

	// 读指针处连续的可读数据
	public bool GetDatas(ref int size, ref byte[] buff, ref int pos)
	{
		lock (mLock)
		{
			if (mCount == 0)
				return false;
			buff = mBuff;
			pos = mRead;
			// Returns only the run up to the array end. With 10 bytes, mRead 8 and mCount 5, size
			// is 2; after ReadMove a second call returns the other 3.
			size = System.Math.Min(mCount, mBuff.Length - mRead);
		}
		return true;
	}

	// 取size字节(跨越末尾时拷贝成连续的)
	public bool GetSizeDatas(int size, ref byte[] buff, ref int pos)
	{
		lock (mLock)
		{
			if (mCount < size)
				return false;
			if (mRead + size <= mBuff.Length)
			{
				buff = mBuff;
				pos = mRead;
			}
			else
			{
				// A copy is made only when the block wraps. Otherwise the caller reads the live
				// array, and must call ReadMove(size) after reading.
				buff = new byte[size];
				int first = mBuff.Length - mRead;
				System.Array.Copy(mBuff, mRead, buff, 0, first);
				System.Array.Copy(mBuff, 0, buff, first, size - first);
				pos = 0;
			}
		}
		return true;
	}

	public void ReadMove(int size)
	{
		lock (mLock)
		{
			// Clamped so a larger size cannot drive mCount below zero.
			size = System.Math.Min(size, mCount);
			mRead = (mRead + size) % mBuff.Length;
			mCount -= size;
		}
	}

	// 写指针处连续的空闲空间, 缓冲满时等待读出
	public byte[] WaitGetFreeMem(ref int size, ref int pos)
	{
		while (mCount == mBuff.Length)
		{
			Thread.Sleep(1);
		}
		lock (mLock)
		{
			pos = mWrite;
			// When the buffer is empty or the free space wraps, only the part up to the array end
			// is offered. When the written region wraps, the offer stops at mRead.
			size = mWrite >= mRead ? mBuff.Length - mWrite : mRead - mWrite;
		}
		return mBuff;
	}

	public void WriteMove(int size)
	{
		lock (mLock)
		{
			mWrite = (mWrite + size) % mBuff.Length;
			// size must not exceed what WaitGetFreeMem offered, or stored data is overwritten.
			mCount += size;
		}
	}

	public void ClearDatas()
	{
		lock (mLock)
		{
			mRead = mWrite = mCount = 0;
		}
	}
}
